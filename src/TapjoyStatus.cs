/// <summary>
/// Status codes polled from the ad service's Get…DataStatus methods.
/// </summary>
public enum TapjoyStatus : int
{
	TJC_STATUS_UPDATING = 0,
	TJC_STATUS_DONE = 1,
	TJC_STATUS_ERROR = 2,
	TJC_STATUS_MAX = 3
}
