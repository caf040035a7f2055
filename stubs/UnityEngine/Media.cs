// Stand-in for the Unity engine (UnityEngine), written for this game's scripts: what draws, sounds or animates is recorded, not rendered.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static int depth;
		/// <summary>The textures drawn in this frame's OnGUI, with their rects.</summary>
		public static List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Rect rect;
	}

	public class Material
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true, loop, isPlaying;
		public float volume = 1;
		public AudioRolloffMode rolloffMode;
		/// <summary>Every clip this source has played, in order.</summary>
		public List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	/// <summary>Clips and states are made on demand by name; Play makes the named clip the current one.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip;
		public bool isPlaying;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip found;
			if (!clips.TryGetValue(name, out found)) clips[name] = found = new AnimationClip { name = name };
			return found;
		}

		public void Play(string name)
		{
			clip = GetClip(name);
			// The played clip's state is made here, so that enumerating the animation lists it.
			this[name].speed = this[name].speed;
			isPlaying = true;
		}

		public void Stop() { isPlaying = false; }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public class Animator : Behaviour { }

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1, startSpeed;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}
}
