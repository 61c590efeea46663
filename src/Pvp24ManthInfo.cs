/*
 * Serializable record of point, rank, win and loss counts, winning streak, distinct honors and a
 * deadline date.
 */
using UnityEngine;

[System.Serializable]
public class Pvp24ManthInfo
{
	public int point{get;set;}
	public int rank{get;set;}
	public int wonCount{get;set;}
	public int lostCount{get;set;}
	public int consecutiveWon{get;set;}
	public int distinctHonorCount{get;set;}
	public MyDateTime deadlineDate{get;set;}
}
