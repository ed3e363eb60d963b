// Stand-in for Unity's Animation, AnimationState, Animator and ParticleSystem (state only, nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal AnimationState(string name) { this.name = name; }

		public string name;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public float length;
	}

	public sealed class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();

		// A stand-in has no clip assets, so a state is made for any name asked for.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState(name));
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}

		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target) { s.enabled = false; s.weight = 0f; }
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.weight = 0f; s.time = 0f; }
		}
	}

	public class Animator : Behaviour { }

	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

	public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }

	public sealed class ParticleSystem : Component
	{
		private bool _playing = true, _paused;
		private MinMaxGradient _startColor = new MinMaxGradient(Color.white);
		private bool _emissionEnabled = true;
		private MinMaxCurve _rate = new MinMaxCurve(10f);
		private int _count;

		public bool isPlaying { get { return _playing && !_paused; } }
		public bool isEmitting { get { return isPlaying && _emissionEnabled; } }
		public int particleCount { get { return _count; } }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play() { _playing = true; _paused = false; }
		public void Stop() { _playing = false; _paused = false; }
		public void Pause() { if (_playing) _paused = true; }
		public void Emit(int count) { if (count > 0) _count += count; }

		public struct MainModule
		{
			private readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }

			public MinMaxGradient startColor { get { return ps._startColor; } set { ps._startColor = value; } }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

			public bool enabled { get { return ps._emissionEnabled; } set { ps._emissionEnabled = value; } }
			public MinMaxCurve rate { get { return ps._rate; } set { ps._rate = value; } }
			public MinMaxCurve rateOverTime { get { return ps._rate; } set { ps._rate = value; } }
		}

		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant)
			{
				mode = ParticleSystemCurveMode.Constant;
				constantMin = 0f;
				constantMax = constant;
			}

			public MinMaxCurve(float min, float max)
			{
				mode = ParticleSystemCurveMode.TwoConstants;
				constantMin = min;
				constantMax = max;
			}

			// As in Unity, the single constant and the upper constant are the same value.
			public float constant { get { return constantMax; } set { constantMax = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode;
			public Color colorMin;
			public Color colorMax;

			public MinMaxGradient(Color color)
			{
				mode = ParticleSystemGradientMode.Color;
				colorMin = default(Color);
				colorMax = color;
			}

			public MinMaxGradient(Color min, Color max)
			{
				mode = ParticleSystemGradientMode.TwoColors;
				colorMin = min;
				colorMax = max;
			}

			public Color color { get { return colorMax; } set { colorMax = value; } }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
