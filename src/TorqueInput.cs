/// <summary>
/// Throttle state that PlayerCar turns into vertical input of 1, -1 or 0.
/// </summary>
public enum TorqueInput
{
	Gas,
	Brake,
	Stop
}
