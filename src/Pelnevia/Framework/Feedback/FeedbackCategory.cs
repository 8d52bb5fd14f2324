namespace Pelnevia.Framework.Feedback
{
    /// <summary>
    /// Kind of a feedback report; the values run from 0 without gaps, as the form's dropdown index
    /// is cast to this type.
    /// </summary>
    public enum FeedbackCategory
    {
        Bug = 0,
        Feature = 1,
        Misc = 2
    }
}
