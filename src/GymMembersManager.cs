/*
 * Spawns, walks and removes decorative gym members on the GymGrid path grid. In LateUpdate an
 * arrival value grows by MemberArrivePerSecond about once a second. Once it passes 1, a member
 * enters from an entrance if the count is below MembersMaxCount, and each removal adds 1 to the
 * value. Members get MemberFinishedMoving as a callback, which picks the next random walk, an exit
 * or destruction. StartSpawningMembers seeds members on random walkable cells, and
 * StopSpawningMembers turns spawning off and can clear them all.
 */
using System.Collections.Generic;
using UnityEngine;
using Zadzen.Extentions;

public class GymMembersManager : MonoBehaviour {

	/// <summary>
	/// Serialized, so it is visible in the inspector. It is reset to 0 by each spawn check that
	/// passes and by DestroyAllMembers.
	/// </summary>
	[SerializeField] private float CurrentMemberArrivalValue = 0;
	private float time;
	private float MemberArrivePerSecond = 0.08f;
	private float MembersShowKoef = 0.1f;
	private string MemberResourcePath = "Gyms/Stuff/TestMemberEmpty";

	public List<GymMember> gymMembers = new List<GymMember>();
	private float PathNoise = 0.15f;

	private GameObject rootMembers;

	private GameObject RootMembers {
		get {
			if(rootMembers == null){
				rootMembers = new GameObject("RootMembers");
				rootMembers.transform.parent = transform;
				rootMembers.transform.localPosition = Vector3.zero;
			}
			return rootMembers;
		}
	}

	private GymGrid gymGrid;

	private GymGrid GymGrid {
		get {
			if (gymGrid == null) {
				gymGrid = GetComponent<GymGrid> ();
			}
			return gymGrid;
		}
	}

	/// <summary>
	/// Example: 25 user members give 2.5 + 0.5 = 3.0, so 3. 14 give 1.9, truncated to 1. The
	/// tutorial count skips the minimum of 1.
	/// </summary>
	private int MembersMaxCount {
		get {
			if (Singleton<TutorialManager>.Instance.isTutorial)
				return Singleton<TutorialManager>.Instance.GymMembersCount; // for tutorial

			int res = (int)(1.0f * AccountState.User.Members.Count * MembersShowKoef + 0.5f);
			if (res < 1) {
				res = 1;
			}
			return res;
		}
	}

	private int MembersCount {
		get {
			return gymMembers.Count;
		}
	}

	void Start () {
		StartSpawningMembers();
	}

	public void UpdateItemShadowsSystem(bool useDynamic)
	{
		gymMembers.ForEach ((m)=>{
			m.UpdateShadowSystem(useDynamic);
		});
	}

	public void StartSpawningMembers() {
		Autogenerate = true;

		// The path grid is refreshed first so that random cells and paths use the current layout.
		GymGrid.UpdatePathGrid ();
		// Half the maximum by integer division: a maximum of 3 gives 1, and a maximum of 1 gives
		// 0, in which case nothing is placed here.
		int count = MembersMaxCount / 2;
		if (MembersCount < count) {
			if (count < 1) {
				count = 1;
			}
			for (int i = MembersCount; i < count; i++) {
				if (!SpawnNewMember(false)) {
					break;
				}
			}
		}
	}
	public void StopSpawningMembers(bool shouldDestroy = true){
		Autogenerate = false;
		if (shouldDestroy) {
			DestroyAllMembers ();
		}
	}

	public void DestroyAllMembers(){
		// Removes from the end until empty. Each DestroyMember adds 1 to the arrival value, hence
		// the reset afterwards.
		while(gymMembers.Count > 0){
			GymMember m = gymMembers[gymMembers.Count -1];
			DestroyMember(m);
		}

		CurrentMemberArrivalValue = 0f;
	}

	private bool SpawnNewMember( bool fromEntrance = true) {
		if (GymGrid.GymEntrance == null || GymGrid.GymEntrance.Count == 0) {
			Zadzen.Logger.Log.e("[GymMembersManager] Can't find entrance for spawning a new member");
			return false;
		}

		Vector2 spawnPos = new Vector2(0,0);

		// Entrance spawns appear at a random entrance, other spawns at a random walkable cell.
		if (fromEntrance) {	
			if(!GetRandomEntrance(out spawnPos)) {
				Zadzen.Logger.Log.w("[GymMembersManager] Can't spawn member - not found the enrance");
				return false;
			}
		} else {
			GridVector cell = GymGrid.GetRandomPathCell(PathGridType.walkable);
			// An x of int.MaxValue is the grid's not-found marker.
			if (cell.x == int.MaxValue) {
				Zadzen.Logger.Log.w("[GymMembersManager] Can't spawn member - not found the free cell");
				return false;
			}
			spawnPos = GymGrid.GetGridCellPosition (cell);
		}
		List<Vector2> path = GetRandomPath(new Vector3 (spawnPos.x,0,spawnPos.y));
		// Paths with fewer than 4 points are rejected and no member is created.
		if (path == null || path.Count == 0 || path.Count < 4) {
			return false;
		}

		// The prefab is loaded from Resources on every spawn.
		GameObject prefabMember = Resources.Load (MemberResourcePath) as GameObject; 
		GymMember member = GameObject.Instantiate (prefabMember).GetComponent<GymMember> ();

		member.transform.parent = RootMembers.transform;
		// Keeps the prefab's own height and places the member at the grid position.
		member.transform.position = new Vector3 (spawnPos.x, member.transform.position.y, spawnPos.y);

		member.Init(MemberFinishedMoving);

		gymMembers.Add (member);
		member.UpdateShadowSystem(Singleton<GameManager>.Instance.UseDynamicShadowsOnGym());

		// The outfitter runs after the member is in gymMembers, so it includes the new member.
		if (Singleton<TutorialManager>.Instance.isTutorial)
			GetComponent<ArenaFighterOutfitter>().OutfitTutorialMembers();
		else
			GetComponent<ArenaFighterOutfitter>().OutfitMembers();

		member.StartMoving(path, MemberGymState.walking);
		return true;
	}

	public bool ExitMember(GymMember gymMember) {
		Vector2 exitPos = Vector2.zero;
		if (GetRandomExit(out exitPos)) {
			List<Vector2> path = GetPath(gymMember.transform.position, new Vector3 (exitPos.x,gymMember.transform.position.y,exitPos.y));
			if (path == null || path.Count == 0) {
				DestroyMember(gymMember);
				return false; //can't find path
			}

			gymMember.StartMoving(path, MemberGymState.exiting);

		} else {
			Zadzen.Logger.Log.e("[GymMembersManager] Can't find entrance to exit");
			DestroyMember(gymMember);
			return false;
		}
		return true;
	}

	public bool GetRandomEntrance( out Vector2 entrance) {
		if (GymGrid.GymEntrance == null || GymGrid.GymEntrance.Count == 0) {
			Zadzen.Logger.Log.e("[GymMembersManager] can't find entrance");
			entrance = Vector2.zero;
			return false;
		}

		GridVector entrancePoint = GymGrid.GymEntrance.RandomElement<GridVector> ();
		entrance = GymGrid.GetGridCellPosition (entrancePoint);
		return true;
	}

	/// <summary>
	/// Despite its name, this returns the cell after the first entrance, in GymEntrance order, that
	/// has a next path cell.
	/// </summary>
	public bool GetRandomExit( out Vector2 exit) {
		if (GymGrid.GymEntrance == null || GymGrid.GymEntrance.Count == 0) {
			Zadzen.Logger.Log.e("[GymMembersManager] can't find entrance");
			exit = Vector2.zero;
			return false;
		}

		foreach (var entrance in GymGrid.GymEntrance) {
			GridVector nextCell = GymGrid.GetNextPathCell(entrance,null);
			if(nextCell.x != int.MaxValue){
				exit = GymGrid.GetGridCellPosition(nextCell);
				return true;
			}
		}

		exit = Vector2.zero;
		return false;
	}

	public List<Vector2> GetRandomPath(Vector3 startPosition) {
		GridVector startPoint = GymGrid.GetGridCellsVector (new Vector2 (startPosition.x, startPosition.z));
		List<GridVector> path = GymGrid.GetWalkablePath (startPoint, 50);
		// A single-cell path means there is nowhere to walk, so null is returned.
		if (path == null || path.Count == 1) {
			return null;
		}
		List<Vector2> pathPoints = new List<Vector2> ();
		path.ForEach (x => pathPoints.Add (AddNoise(GymGrid.GetGridCellPosition (x) ) ));
		return pathPoints;
	}

	public List<Vector2> GetPath(Vector3 startPosition, Vector3 endPosition) {
		GridVector startPoint = GymGrid.GetGridCellsVector (new Vector2 (startPosition.x, startPosition.z));
		GridVector endPoint = GymGrid.GetGridCellsVector (new Vector2 (endPosition.x, endPosition.z));

		List<GridVector> path = GymGrid.GetWalkablePath (startPoint, endPoint);
		if (path == null || path.Count == 1) {
			return null;
		}
		List<Vector2> pathPoints = new List<Vector2> ();
		path.ForEach (x => pathPoints.Add (AddNoise(GymGrid.GetGridCellPosition (x) ) ));
		return pathPoints;
	}

	public Vector2 AddNoise(Vector2 v) {
		// Offsets each point by up to 0.15 on both axes, so points do not sit exactly on cell
		// centres.
		v.x += Random.Range(-PathNoise,PathNoise);
		v.y += Random.Range(-PathNoise,PathNoise);

		return v;
	}

	public void MemberFinishedMoving (GymMember gymMember){
		// Checks run in order: members that are exiting are destroyed, and members over the
		// maximum leave. A value below -1 with more than one member also sends the member out.
		// Otherwise it gets a new random walk, or is destroyed if no walk is found.
		if (gymMember.CurrentState == MemberGymState.exiting) {
			DestroyMember (gymMember);
		} else {
			if (MembersCount > MembersMaxCount) {
				ExitMember (gymMember);
			} else {
				if(CurrentMemberArrivalValue < -1f && MembersCount > 1){
					ExitMember(gymMember);
				} else {
					List<Vector2> path = GetRandomPath (gymMember.transform.position);
					if (path == null || path.Count == 0) {
						DestroyMember (gymMember);
						return;
					} else {
						gymMember.StartMoving (path, MemberGymState.walking);
					}
				}
			}
		}
	}

	private void DestroyMember(GymMember member){
		// Each removal adds 1. For example, from 0 a removal makes the value 1, the next tick
		// raises it to 1.08, and the tick after that spawns a replacement.
		CurrentMemberArrivalValue += 1f;
		gymMembers.Remove(member);
		Object.Destroy (member.gameObject);
	}

	public List<GymMember> GetGymMembers() {
		return gymMembers;
	}

	void LateUpdate() {
		if (!Autogenerate)
			return;

		// Ticks once the accumulated time passes one second, and any extra time is discarded. With
		// no removals, the value reaches 0.08 × 13 = 1.04 before the 14th tick, which spawns.
		time += Time.deltaTime;
		if (time > 1f) {
			if (CurrentMemberArrivalValue > 1f) {
				if (MembersCount < MembersMaxCount) {
					SpawnNewMember (true);
				}

				CurrentMemberArrivalValue = 0;
			}
			CurrentMemberArrivalValue += MemberArrivePerSecond;
			time = 0;
		}
	}

	private bool Autogenerate = true;

}
