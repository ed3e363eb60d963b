// Stand-in for Unity's AudioSource and AudioClip (no sound; play state and time follow the unscaled clock).
namespace UnityEngine
{
	/// <summary>
	/// Makes no sound; a source's play position is the start offset plus unscaled time since Play
	/// or a time set, times the absolute pitch.
	/// </summary>
	public sealed class AudioClip : Object
	{
		private int _samples, _frequency = 44100;

		private AudioClip() { }

		public float length { get { return _frequency > 0 ? (float)_samples / _frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c._samples = lengthSamples;
			c._frequency = frequency;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		private bool _playing, _paused;
		private float _startClock, _startTime, _pausedTime;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float spatialBlend;

		private float Elapsed
		{
			get
			{
				if (_paused) return _pausedTime;
				return _startTime + (Time.unscaledTime - _startClock) * Mathf.Abs(pitch);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (!loop && clip != null && clip.length > 0f && Elapsed >= clip.length)
				{
					_playing = false;
					_startTime = 0f;
				}
				return _playing;
			}
		}

		public float time
		{
			get
			{
				if (!_playing) return 0f;
				float t = Elapsed;
				if (clip == null || clip.length <= 0f) return t;
				if (loop) return t % clip.length;
				return isPlaying ? t : 0f;
			}
			set
			{
				_startTime = Mathf.Max(0f, value);
				_startClock = Time.unscaledTime;
				if (_paused) _pausedTime = _startTime;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			float offset = _playing || _paused ? 0f : _startTime;
			_playing = true;
			_paused = false;
			_startTime = offset;
			_startClock = Time.unscaledTime;
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_startTime = 0f;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			_pausedTime = Elapsed;
			_paused = true;
		}
	}
}
