public static class stepRun
{
	// Config.Step while the mission runs
	public const int missionRun = 1;
	// Config.Step while waiting for the first input (the clock does not run)
	public const int missionStop = 5;
}
