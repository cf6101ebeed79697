/// <summary>
/// Game clocks: the real time in whole seconds since 1970 (UTC). Entity timers are absolute
/// deadlines on this clock and are saved with the profile, so they run on while the game is off.
/// </summary>
public class Clocks {

	public static long time {
		get {
			return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}
