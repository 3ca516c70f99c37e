/// <summary>
/// The handler of a popup: Scene calls it when the popup opens, with the opener's parameter, and
/// when it closes, before the opener's callback.
/// </summary>
public interface IPopupWnd
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}
