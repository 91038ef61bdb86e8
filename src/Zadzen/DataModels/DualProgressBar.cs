namespace Zadzen.DataModels
{
    /// <summary>
    /// A progress bar with a second value shown behind the first (a trainer's skill against a fighter's).
    /// </summary>
    public class DualProgressBar : UIProgressBar
    {
        public float extraValue;
    }
}
