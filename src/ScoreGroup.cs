/// <summary>
/// A mutable pair of attempt and success counts for one group.
/// </summary>
public class ScoreGroup {
    public ScoreGroup(int attemptsNum, int successNum) {
        Attempts = attemptsNum;
        Successes = successNum;
    }

    public int Attempts { get; set; }
    public int Successes { get; set; }
}
