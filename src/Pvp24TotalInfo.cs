/// <summary>
/// Serializable aggregate of peak point, rank and streak values plus total wins, losses, honors and
/// points.
/// </summary>
[System.Serializable]
public class Pvp24TotalInfo
{
	public int mostMonthlyPoint{get;set;}
	public int mostRank{get;set;}
	public int mostConsecutiveWon{get;set;}
	public int totalWonCount{get;set;}
	public int totalLostCount{get;set;}
	public int totalDistinctHonorCount{get;set;}
	public int totalPoint{get;set;}
}
