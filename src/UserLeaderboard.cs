/// <summary>
/// One leaderboard entry: name, score, time and finish count. The parameterless constructor fills
/// in "Unknown", 0 and 999, and any constructor without cntFinish leaves it at 0.
/// </summary>
public class UserLeaderboard
{
    public string nameUser;
    public int score;
    public float time;
    public int cntFinish;

    public UserLeaderboard ()
    {
        nameUser = "Unknown";
        score = 0;
        time = 999;
    }

    public UserLeaderboard(string nameUser, int score, float time)
    {
        this.nameUser = nameUser;
        this.score = score;
        this.time = time;
    }

    public UserLeaderboard(string nameUser, int score, float time, int cntFinish)
    {
        this.nameUser = nameUser;
        this.score = score;
        this.time = time;
        this.cntFinish = cntFinish;
    }
}
