// A stand-in for the Unity engine, which can't run here: the engine's components, with no renderer
// or sound. A body moves by its velocity and a collider is a circle (see Engine.Physics).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // A body of mass 1, pushed for one physics step.
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color { a = 1 };
        public int sortingOrder;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;

        // Starts the clip again from its beginning.
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Component
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

        // The screen is 960 by 540 pixels, 100 to a unit, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 480) / 100, (position.y - 270) / 100);
        }
    }
}
