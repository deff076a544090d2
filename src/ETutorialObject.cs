/// <summary>
/// The objects that have a tutorial. The value indexes PersistentData.m_TutorialComplete (17 slots).
/// </summary>
public enum ETutorialObject
{
	LeWurst,
	LeWurstSuper,
	PumpkinHazard,
	Store,
	TreeBridge
}
