/// <summary>
/// Receives the named animation events of an AnimationEventList, with no data or one value.
/// </summary>
public interface ICallbackListener
{
	void vCallback(string szCallback);
	void vCallback(string szCallback, int nData);
	void vCallback(string szCallback, float fData);
	void vCallback(string szCallback, string szData);
	void vCallback(string szCallback, UnityEngine.Object poObject);
}
