// Stand-in for Unity's Animation, AnimationState, Animator and ParticleSystem (state only, nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps only animation and particle state, with nothing animated or emitted, and each particle
	/// module writes straight back to its system.
	/// </summary>
	public sealed class AnimationState
	{
		internal AnimationState(string name) { this.name = name; }

		public string name;
		public float time;
		public float speed = 1f;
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

		/// <summary>
		/// Returns true for any name and changes no state, unlike Unity, which returns false when
		/// no clip can be played.
		/// </summary>
		public bool Play(string animation) { return true; }

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }
	}

	public class Animator : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		private bool _playing = true, _paused;
		private MinMaxGradient _startColor = new MinMaxGradient(Color.white);
		private bool _emissionEnabled = true;
		private MinMaxCurve _rate = new MinMaxCurve(10f);

		public bool isPlaying { get { return _playing && !_paused; } }
		public bool isEmitting { get { return isPlaying && _emissionEnabled; } }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play() { _playing = true; _paused = false; }
		public void Pause() { if (_playing) _paused = true; }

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
		}

		public struct MinMaxCurve
		{
			public float constantMax;

			public MinMaxCurve(float constant)
			{
				constantMax = constant;
			}
		}

		public struct MinMaxGradient
		{
			public Color colorMin;
			public Color colorMax;

			public MinMaxGradient(Color color)
			{
				colorMin = default(Color);
				colorMax = color;
			}

			public MinMaxGradient(Color min, Color max)
			{
				colorMin = min;
				colorMax = max;
			}
		}
	}
}
