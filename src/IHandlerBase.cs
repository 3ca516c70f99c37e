/// <summary>
/// A screen's handler that exchanges data with the components of its view.
/// </summary>
public interface IHandlerBase
{
	void DoDataExchange();
}
