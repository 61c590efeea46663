/*
 * Groups category list, quest list and sub-list data as one ISetting.
 */
using UnityEngine;

public class QuestDataCombine:ISetting{
	public QuestCategList  	categ;
	public QuestList  		quest;
	public QuestListSub 	sub;
}
