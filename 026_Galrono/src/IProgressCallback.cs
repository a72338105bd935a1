namespace Galrono
{
    /// <summary>
    /// Progress and abort reporting for long jobs: a job calls Begin with its range, then
    /// StepTo/Increment, SetText for the message, End when done, and stops early when IsAborting.
    /// CreateProgressGroup gives a sub-progress for a nested job.
    /// </summary>
    public interface IProgressCallback
    {
        void Begin(int minimum, int maximum);
        void SetText(string text);
        void StepTo(int value);
        void Increment(int value);
        bool IsAborting { get; }
        IProgressCallback CreateProgressGroup();
        void End();
    }
}
