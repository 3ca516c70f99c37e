/// <summary>
/// The handler of an overlay: Scene calls it when the overlay opens, with the opener's parameter,
/// and when it closes.
/// </summary>
public interface IUIOverlay
{
	void OnEnterUIOveray(object param);
	void OnLeaveUIOveray();
}
