using UnityEngine;

/// <summary>
/// One registered game event: its key, and the message sent to the target object when it fires.
/// </summary>
public class EventFuncInfo
{
	public string Key { get; private set; }
	public GameObject Target { get; private set; }
	public string MessageName { get; private set; }

	public EventFuncInfo(string key, GameObject target, string messageName)
	{
		Key = key;
		Target = target;
		MessageName = messageName;
	}
}
