/*
 * Defines the kinds of gym-versus-gym notifications and a wrapper that reads the kind from the
 * message's "name" field and keeps its "data" payload.
 */
using System;
using LitJson;

public class GymVsGymNotificationsManager : Singleton<GymVsGymNotificationsManager>
{
    public class GymVsGymNotification
    {
        public GymVsGymNotificationsManager.Type type;
        public JsonData jsonData;

        public GymVsGymNotification(JsonData data)
        {
            // Enum.Parse throws when the name matches no Type member, so an unknown notification
            // kind fails in the constructor.
            type = (GymVsGymNotificationsManager.Type)Enum.Parse(typeof(GymVsGymNotificationsManager.Type), data.ParseToString("name"));
            jsonData = data.ParseToJson("data", data);
        }
    }

    public enum Type
    {
        RandomGymVsGymFightRequest,
        RandomGymVsGymSuspension,
        RandomGymVsGymAccepted,
        RandomGymVsGymFightResult,
        RandomGymVsGymResult,
        RandomGymVsGymFighterUpdated,
        RandomGymVsGymOpponentFighterUpdated,
        RandomGymVsGymChooseFighterCountdown
    }
}
