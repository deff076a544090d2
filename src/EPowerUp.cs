/// <summary>
/// The power-ups that PowerUpManager times. No code depends on the order.
/// </summary>
public enum EPowerUp
{
	Bat,
	Hypnosis,
	Jitterbean
}
