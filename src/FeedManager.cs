using System;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects.Feed;
using Common.Operations.DataTransferObjects.Tournament;
using Common.Types;
using LitJson;
using UnityEngine;
using Zadzen.Logger;
using Zadzen.Operations.DataTransferObjects;
using CustomNetwork;
using Zadzen.Operations.Types;

public class FeedManager : Singleton<FeedManager>
{

	private const string feedPrefix = "feedItem_";
	private const int maxFeedEntries = 30;

	LiveEventNotifier lens;

	void Awake () 
	{
		Zadzen.Operations.CustomOperations.PhotonPeerListener.Instance.AddEventSubscription(CustomEventCode.FeedEvent, ReceiveFlyData);
		lens = Singleton<LiveEventNotifier>.Instance;
	}

	void ReceiveFlyData(Dictionary<byte, object> data)
	{
		// The event type travels in the payload under DtoCode.FlyEventType, and any type without a
		// case below throws rather than being ignored.
		switch ((Common.Operations.DataTransferObjects.Feed.EFeedEventType)data[(byte) DtoCode.FlyEventType]) {
			case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentNextMatchup:
				{
					var dto = data.ToDTO<TournamentNextMatchupFeedEventDTO>();
					ReceiveDTO(dto);
				}
				break;
			case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentAdvancingBracket:
				{
					var dto = data.ToDTO<TournamentAdvancingBracketFeedEventDTO>();
					ReceiveDTO(dto);
				}
            	break;
			case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentResult:
				{
					var dto = data.ToDTO<TournamentResultFeedEventDTO>();
					ReceiveDTO(dto);
				}
				break;
			case Common.Operations.DataTransferObjects.Feed.EFeedEventType.StartFight:
				{
					var dto = data.ToDTO<StartFightFeedEventDTO>();
					ReceiveDTO(dto);
				}
				break;
            default:
				throw new ArgumentOutOfRangeException();
		}
	}

	void ReceiveDTO(FeedEventDTO dto)
	{
		List<FeedEventDTO> listDto = new List<FeedEventDTO>();
		listDto.Add(dto);
		ReceiveDTOs(listDto);
	}

	public void ReceiveDTOs(List<FeedEventDTO> list )
	{
		foreach (var dto in list) 
		{
			var eventType = (Common.Operations.DataTransferObjects.Feed.EFeedEventType)dto.FeedEventType;
			switch (eventType) {
				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentResult:
                    DisplayLENSAndLog(((TournamentResultFeedEventDTO)dto).GetConvertedClass());
					break;

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentAdvancingBracket:
                    DisplayLENSAndLog(((TournamentAdvancingBracketFeedEventDTO)dto).GetConvertedClass());
					break;

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentNextMatchup:
                    DisplayLENSAndLog(((TournamentNextMatchupFeedEventDTO)dto).GetConvertedClass());
					break;

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.StartFight:
                    DisplayLENSAndLog(((StartFightFeedEventDTO)dto).GetConvertedClass());
					break;
			}
		}
	}

	public void DisplayLENSAndLog(FeedEntryData fed)
	{
		lens.Show(fed);
		// Each new entry is merged with the stored backlog, so every display rereads and rewrites
		// all maxFeedEntries slots.
		RefreshBackLog(new List<FeedEntryData> { fed });
	}

	public FeedEntryData StringToFeedData(string theString)
	{
		return JsonMapper.ToObject<FeedEntryData>(theString);
	}

	public string FeedDataToString(int index, FeedEntryData data)
	{
		var json = JsonMapper.ToJson(data);
		// Besides returning the JSON, this writes it into slot feedPrefix + index, so callers must
		// pass a slot between 0 and maxFeedEntries - 1.
		PlayerPrefs.SetString(feedPrefix + index, json);
		return json;
	}

	private List<FeedEntryData> GetFeedBacklog()
	{
		List<FeedEntryData> list = new List<FeedEntryData>();

		for (int i = 0; i < maxFeedEntries; i++) {

			// An empty string marks an unused slot, which is skipped.
			if(!string.IsNullOrEmpty(PlayerPrefs.GetString(feedPrefix + i)))
			{
				Debug.Log (PlayerPrefs.GetString(feedPrefix + i));
				FeedEntryData feedData = ConvertToSubclass(StringToFeedData(PlayerPrefs.GetString(feedPrefix + i)));
				list.Add( feedData ); 
			}
		}

		return list;
	}

	public void RefreshBackLog(List<FeedEntryData> newData)
	{
		List<FeedEntryData> tmpList = new List<FeedEntryData>();
		tmpList.AddRange(GetFeedBacklog());
		tmpList.AddRange(newData);
		// Oldest first, so the trim in OverwritePlayerPrefs drops the oldest entries.
		tmpList.Sort((a, b) => a.created.CompareTo(b.created));
		OverwritePlayerPrefs(tmpList);
	}

	public void OverwritePlayerPrefs(List<FeedEntryData> newList)
	{
		for (int i = 0; i < maxFeedEntries; i++) {
			if(newList.Count > i) {
				// This keeps the newest maxFeedEntries entries. For example, 35 sorted entries
				// give an offset of 5, so slots 0 to 29 hold entries 5 to 34.
				FeedDataToString(i, newList[Math.Max(0, newList.Count - maxFeedEntries) + i]);
			}
			else {
				// Slots past the list are cleared, so entries that were trimmed away are not read
				// back.
				PlayerPrefs.SetString(feedPrefix + i, string.Empty);
			}
		}
	}

	FeedEntryData ConvertToSubclass(FeedEntryData data)
	{
		// A stored subClass outside the enum's range leaves the entry as a plain FeedEntryData
		// instead of one of the subclasses.
		if((int)data.subClass < Enum.GetValues(typeof(EFeedEventType)).Length)
		{
			switch (data.subClass) {
				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentResult:
					return new TournamentResultFeedEvent(data);

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentAdvancingBracket:
					return new AdvTournBracketFeedEvent(data);

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.TournamentNextMatchup:
					return new TournamentNextMatchupFeedEvent(data);

				case Common.Operations.DataTransferObjects.Feed.EFeedEventType.StartFight:
					return new StartFightFeedEvent(data);
			}
		}
		return data;
	}
}
