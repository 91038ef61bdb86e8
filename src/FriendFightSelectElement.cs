/*
 * Fills a friend's row from a pair of the friend relation and a callback, and on a tap hands the
 * friend's id to that callback.
 */
using System;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using UnityEngine;

// A friend's row on the friendly-fight list; a tap asks for the friend's fighters.
public class FriendFightSelectElement : LoopBaseItem
{
    [SerializeField] private UILabel nameLabel;

    private long friendId;
    private Action<long> onClick;

    public override void UpdateData(object updateData)
    {
        // The cast throws unless updateData is exactly this pair type.
        var data = (KeyValuePair<FriendRelationDTO, Action<long>>)updateData;
        UserSimpleDTO friend = data.Key.GetFriendInfo();
        friendId = friend.Id;
        onClick = data.Value;
        nameLabel.text = friend.FirstName + " " + friend.LastName;
    }

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(friendId);
        }
    }
}
