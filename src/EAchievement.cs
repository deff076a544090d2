/// <summary>
/// The achievements. AchievementListItem reads PersistentData.m_AchievementProgress at the value, which SocialManager
/// fills in the order of its m_AchievementDefinitions, so that array must list them in this order.
/// </summary>
public enum EAchievement
{
	BobbingForGarlic,
	LetsBeFranc,
	LumberJaques,
	UnderYourThumb,
	WhippingBoy
}
