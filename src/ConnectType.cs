/// <summary>
/// Which camera a script opens: the named device, a front-facing one or a back-facing one.
/// </summary>
public enum ConnectType {
	PC,
	FrontFacing,
	BackFacing
}
