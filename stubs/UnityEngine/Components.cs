// Stands in for Unity's Collider2D, Rigidbody2D, AudioSource, Renderer, SpriteRenderer, TextMesh and
// Sprite, which can't be had here: a collider is a box around its object, a sound only says whether
// it plays, and a sprite is a blank placeholder with a name.
namespace UnityEngine {
	public class Collider2D : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);

		internal bool contains(Vector2 point) {
			var centre = transform.position;
			return Mathf.Abs(point.x - centre.x) <= size.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y / 2;
		}

		internal bool overlaps(Collider2D other) {
			var a = transform.position;
			var b = other.transform.position;
			return Mathf.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Mathf.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
		}
	}

	// Its velocity moves the object each frame.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	// A sound that doesn't loop stops after CLIP_LENGTH seconds.
	public class AudioSource : Component {
		internal const float CLIP_LENGTH = 1;
		public float pitch = 1;
		public float time;
		public bool loop;

		public bool isPlaying { get; internal set; }

		public void Play() {
			isPlaying = true;
			time = 0;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Renderer : Component {
		public int sortingLayerID;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Sprite : Object {
	}
}
