// Stand-in for the Unity engine: game objects, their components, and physics on one flat ground
// at y = 0. Nothing is rendered and no sound plays.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		//In the order they were added.
		public List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		//Calls the method of that name, private or not, on each MonoBehaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			// A method missing from every behaviour is skipped silently here; Unity's SendMessage
			// logs an error by default when nothing receives it.
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				behaviour.Call(methodName, value);
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public Camera camera => gameObject.GetComponent<Camera>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public class MonoBehaviour : Component
	{
		//Set once the engine has called Start.
		internal bool started;

		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	//Position and rotation only; there is no scale.
	public class Transform : Component
	{
		/// <summary>
		/// A plain field: setting it keeps localPosition, whereas Unity's Transform.parent keeps
		/// the world position and changes the local one.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		//Degrees, in local space.
		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		//The camera tagged MainCamera.
		public static Camera main => Engine.objects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public class AudioSource : Component
	{
		public float volume = 1;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
	}

	public class ControllerColliderHit
	{
		public Vector3 normal;
	}

	public class CharacterController : Component
	{
		//Whether the last Move touched the ground.
		public bool isGrounded;

		public void Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			isGrounded = position.y <= 0;
			if(isGrounded)
			{
				position.y = 0;
			}
			transform.position = position;
			if(isGrounded)
			{
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { normal = Vector3.up });
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public class Rigidbody : Component
	{
		bool touching;

		/// <summary>
		/// Moves at once and sends the contact messages from here; a Unity Rigidbody also falls
		/// under gravity on its own, which this one never does.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			bool touched = touching;
			touching = position.y <= 0;
			if(touching)
			{
				position.y = 0;
			}
			transform.position = position;
			Collision ground = new Collision { contacts = new[] { new ContactPoint { normal = Vector3.up } } };
			if(touching)
			{
				gameObject.SendMessage("OnCollisionStay", ground);
			}
			else if(touched)
			{
				gameObject.SendMessage("OnCollisionExit", ground);
			}
		}
	}
}
