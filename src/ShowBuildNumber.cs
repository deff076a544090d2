/*
 * At start, writes the build label followed by DeviceManager's atlas and font type names into a
 * UILabel on the same object, if one exists.
 */
using UnityEngine;

public class ShowBuildNumber : MonoBehaviour 
{
	UILabel textObject;
	string buildRevision = "Build 2.9.26.0";

	void Start () 
	{
		if (buildRevision == null)
			gameObject.SetActive(false);
        	
		textObject = gameObject.GetComponent<UILabel>();
		if(textObject)
		{
			textObject.text = buildRevision + " " + DeviceManager.m_AtlasTypeName + "/" + DeviceManager.m_FontTypeName;
		}
	}
}
