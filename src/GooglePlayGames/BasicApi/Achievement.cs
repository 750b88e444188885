/*
 * Plain data record for one Play Games achievement. It holds public fields and a ToString that
 * prints them on one line for logging. Both string fields default to empty, and the step counts
 * are only meaningful when IsIncremental is set.
 */
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Representation of an achievement in the Google+ Play Game Services API.
    /// </summary>
    public class Achievement
    {
        public Achievement()
        {
        }

        /// <summary>
        /// The id of the achievement.
        /// </summary>
        public string Id = string.Empty;

        /// <summary>
        /// Whether this achievement is incremental.
        /// An incremental achievement requires multiple steps to unlock.
        /// </summary>
        public bool IsIncremental;

        /// <summary>
        /// Whether the achievement should appear on the list of achievements.
        /// </summary>
        public bool IsRevealed;

        /// <summary>
        /// Whether this achievement was unlocked by the player.
        /// </summary>
        public bool IsUnlocked;

        /// <summary>
        /// The description of the achievement.
        /// </summary>
        public string Description = string.Empty;

        /// <summary>
        /// The current steps made toward an incremental achievement.
        /// </summary>
        public int CurrentSteps;

        /// <summary>
        /// The total number of steps needed to unlock the incremental achievement.
        /// </summary>
        public int TotalSteps;

        /// <summary>
        /// The name of the achievement.
        /// </summary>
        public string Name = string.Empty;

        public override string ToString()
        {
            // Booleans print as True or False, and the achievement type prints as INCREMENTAL or
            // STANDARD.
            object[] args =
            {
                Id, Name, Description, IsIncremental ? "INCREMENTAL" : "STANDARD", IsRevealed, IsUnlocked, CurrentSteps,
                TotalSteps
            };
            // The joined format contains two spaces before "revealed". A standard, locked
            // achievement with id a and name b prints as "[Achievement] id=a, name=b, desc=,
            // type=STANDARD,  revealed=False, unlocked=False, steps=0/0".
            return string.Format(
                "[Achievement] id={0}, name={1}, desc={2}, type={3}, " +
                " revealed={4}, unlocked={5}, steps={6}/{7}", args);
        }
    }
}
