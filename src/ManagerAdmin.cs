/*
 * Fills the cash income grid with four fixed posts. Each post is spawned from postPrefab as a
 * child of that grid and given a label, an amount of 100 and a flag, and only the Events post gets
 * true.
 */
using UnityEngine;

public class ManagerAdmin : MMAScreen {

	[SerializeField]
	private UIGrid cashIncome;
	[SerializeField]
	private UIGrid cashOutgoing;
	[SerializeField]
	private UIGrid prestigeIncome;
	[SerializeField]
	private UIGrid prestigeOutgoing;

	[SerializeField]
	private GameObject postPrefab;

	public void InitializePosts()
	{
		ManagerAdminPost first = NGUITools.AddChild(cashIncome.gameObject, postPrefab).GetComponent<ManagerAdminPost>();
		first.Init("Member Fee", 100f, false);
		ManagerAdminPost second = NGUITools.AddChild(cashIncome.gameObject, postPrefab).GetComponent<ManagerAdminPost>();
		second.Init("Events", 100f, true);
		ManagerAdminPost third = NGUITools.AddChild(cashIncome.gameObject, postPrefab).GetComponent<ManagerAdminPost>();
		third.Init("Fighting", 100f, false);
		ManagerAdminPost fourth = NGUITools.AddChild(cashIncome.gameObject, postPrefab).GetComponent<ManagerAdminPost>();
		fourth.Init("Total", 100f, false);
	}
}
