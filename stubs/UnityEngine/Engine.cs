/*
 * Stand-in of the Unity engine's services: audio timed in engine time, Resources over the
 * placeholder art shipped beside the program, Application, Screen, QualitySettings, Debug (to
 * standard output) and the attributes the scripts carry.
 */
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
		IPhonePlayer,
	}

	public class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays from Play until Pause or, without loop, until the clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;

		bool m_Playing;
		float m_StartTime;

		public void Play()
		{
			m_Playing = true;
			m_StartTime = Time.time;
		}

		public void Pause() { m_Playing = false; }

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length); }
		}
	}

	public static class Resources
	{
		/// <summary>Where the placeholder art lies: Resources beside the program.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A placeholder asset named by the path where Resources/path.* ships, else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string directory = Path.Combine(folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(directory) || !Directory.GetFiles(directory, Path.GetFileName(path) + ".*").Any()) return null;
			Object asset;
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				asset = EngineLoop.ToPrefab(new GameObject(path)).AddComponent(systemTypeInstance);
			}
			else if (typeof(Texture).IsAssignableFrom(systemTypeInstance))
			{
				asset = new Texture2D(1, 1);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance);
			}
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static string dataPath = AppContext.BaseDirectory;

		/// <summary>The page that hosts a web player is the host here: the call is printed.</summary>
		public static void ExternalEval(string script)
		{
			Console.WriteLine("[page] eval: " + script.Replace("\n", " "));
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine(string.Format("[page] call: {0}({1})", functionName, string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a))));
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static float dpi = 326;
	}

	public static class QualitySettings
	{
		static int s_Level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
		public static int GetQualityLevel() { return s_Level; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
