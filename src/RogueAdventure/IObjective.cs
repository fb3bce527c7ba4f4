namespace RogueAdventure
{
    /// <summary>
    /// Anything that's a quest mission can inherit from this interface.
    /// </summary>
    public interface IObjective
    {
        /// <summary>
        /// Method needs to be ran before the objective is completed.
        /// </summary>
        void StartObjective();

        /// <summary>
        /// Method ran to complete the objective.
        /// </summary>
        void CompleteObjective();

        /// <summary>
        /// Method to check if the objective is running.
        /// </summary>
        /// <returns></returns>
        bool IsRunning();

        /// <summary>
        /// Method usually updated to true when the objective is completed.
        /// </summary>
        /// <returns></returns>
        bool IsCompleted();
    }
}
