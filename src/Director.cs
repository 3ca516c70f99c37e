using System.Reflection;
using PriveLio.Diagnostics;

/// <summary>
/// What the screens share across scenes: the level last played and the flags of what was shown
/// this session.
/// </summary>
public static class Director
{
	public static int currentPlayedLevelIndex;
	public static int TempGetCoinAfterGame;
	public static int verScore;
	public static bool isViewDailyAD;
	public static bool VisStarterPackPopup;
	public static bool VisCoinPackPopup;
	public static bool VisSpecialOfferPackPopup;

	/// <summary>
	/// Reports each public field of the handler that should hold an object of the scene (or an
	/// array of them) and that nothing set.
	/// </summary>
	public static void InspectPublicField(object target)
	{
		var type = target.GetType();
		foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			var fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
				continue;
			var value = field.GetValue(target);
			bool unset = value is UnityEngine.Object ? !(UnityEngine.Object)value : value == null;
			Debugger.Assert(!unset, type.Name + "." + field.Name + " is not set");
		}
	}
}
