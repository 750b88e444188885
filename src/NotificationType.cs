// The local notifications; on a tie in fire time the lower value keeps its time.
public enum NotificationType
{
	CollectLoginReward,
	CollectCurrencyLimited,
	Sale,
	PlayerLapsingPrimary,
	PlayerLapsingSecondary,
	PlayerLapsed,
}
