/*
 * Turns FighterStatusFinished network events into localized messages about fighters. Awake
 * subscribes to the Photon listener, which passes a JSON string that is parsed and handed to
 * EventOccured. EventOccured appends a Message, whose constructor builds its text from gym fighter
 * and trainer data, then invokes OnEventOccured. Messages accumulate for the manager's lifetime,
 * and UnreadMessages filters them on each read.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Storage;
using Common.Models.StorageModels.GridStorageItems;

public class EventsManager : Singleton<EventsManager>
{
    public enum MessageType
    {
        Training,
        Resting,
        SuspensionFinished
    }

    public class Message
    {
        public MessageType type;
        public string text;

        public bool isRead;

        public Message(JsonData data)
        {
            // Enum.Parse throws if "name" is missing (empty string) or is not one of the three
            // MessageType names.
            type = (MessageType)Enum.Parse(typeof(MessageType), data.ParseToString("name", string.Empty));
            text = GetMessageText(type, data.ParseToJson("data",data));
            isRead = false;
        }

        private string GetMessageText(MessageType type, JsonData data) 
        {
            string message = string.Empty;
            int fighterId = -1;
            FighterSimpleDTO fighter = null;
            switch (type)
            {
                case MessageType.Training:
                    fighterId = data.ParseToInt("fighter_id", -1);
                    // fighter_id is used directly as the AllFighters key, including its -1
                    // default.
                    fighter = Singleton<GymManager>.Instance.Gym.AllFighters[fighterId].fighterSimpleDTO;
                    int trainerId = data.ParseToInt("trainer_id", -1);
                    // The id is cut to a byte before widening to Int16, so 300 becomes 44.
                    TrainerGRSI trainer = Storage.GetGrid<TrainerGSI>().Get((Int16)(byte)trainerId);
                    message = string.Format(
                        I2.Loc.ScriptLocalization.Game_Fighter.completedTraining
                        , fighter.FighterInfo().FirstName
                        , trainer.Name
                    );
                    break;

                // Both cases share the completedResting text, which shows only the fighter's first
                // name.
                case MessageType.Resting:
                case MessageType.SuspensionFinished:
                    fighterId = data.ParseToInt("fighter_id", -1);
                    fighter = Singleton<GymManager>.Instance.Gym.AllFighters[fighterId].fighterSimpleDTO;
                    message = string.Format(I2.Loc.ScriptLocalization.Game_Fighter.completedResting, fighter.FighterInfo().FirstName);
                    break;
               
            }

            return message;
        }
    }

    public List<Message> Messages {
        get
        {
            if (messages == null)
            {
                messages = new List<Message>();
            }
            return messages;
        }
    }

    public List<Message> UnreadMessages {
        get
        {
            // A fresh list is built on each read, so isRead changes show up on the next read.
            List<Message> unread = new List<Message>();
            foreach (var mes in Messages)
            {
                if (!mes.isRead)
                {
                    unread.Add(mes);
                }
            }
            return unread;
        }
    }

    private List<Message> messages;

    public Action<JsonData> OnEventOccured;

    void Awake()
    {
        // The content parameter is cast to string, and the cast throws if it holds any other type.
        Zadzen.Operations.CustomOperations.PhotonPeerListener.Instance.AddEventSubscription(CustomNetwork.CustomEventCode.FighterStatusFinished,
            parameters => EventOccured(JsonMapper.ToObject((string)parameters[(byte)Common.Operations.CustomParameterCode.CustomEventContent])));
    }

    public void EventOccured(JsonData data)
    {
        // The message is added before the callback runs, so OnEventOccured subscribers already
        // find it in Messages.
        this.Messages.Add(new Message(data));
        if (OnEventOccured != null)
        {
            OnEventOccured.Invoke(data);
        }

    }

  
}
