// Stand-in for SeltaVex's Singleton<T>: one lazily made instance of a plain class per process.
namespace SeltaVex
{
	public class Singleton<T> where T : class, new()
	{
		static T instance;

		/// <summary>The one instance, made on the first call.</summary>
		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = new T();
				return instance;
			}
		}
	}
}
