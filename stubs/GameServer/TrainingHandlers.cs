// Stand-in for the game's server: the training and resting operations. A training ends when its type's minutes
// plus the trainer's extra minutes, less the item's reduction, have passed since it was created; finishing it
// (collecting, or completing it early for the fee of the seconds left) raises the fighter's trained skills and
// frees the trainer and the item. Prices and rules come from the storage grid rows in the state.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Operations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using CustomNetwork;
using Newtonsoft.Json.Linq;
using Photon;
using Zadzen.Common.Unity3d;
using Zadzen.Operations.Types;

namespace GameServerStandIn
{
    public static class TrainingHandlers
    {
        public static void Register(Dictionary<CustomOperationCode, OperationHandler> table)
        {
            table[CustomOperationCode.Trainings] = (p, s) => Handlers.Ok(new TrainingsResponse(s.SignedIn.Trainings.Select(t => new TrainingDTO(t.FighterId, t.StorageTrainingId, t.GymItemId, t.StorageTrainerId, t.Created))));
            table[CustomOperationCode.RestingFighters] = (p, s) => Handlers.Ok(new RestingFightersResponse(s.SignedIn.RestingFighters.Select(f => new RestingFighterDTO(f))));
            table[CustomOperationCode.FinishTraining] = FinishTraining;
            table[CustomOperationCode.CompleteTraining] = CompleteTraining;
            table[CustomOperationCode.CompleteResting] = CompleteResting;
        }

        // Collect a finished training.
        private static OperationResponse FinishTraining(Dictionary<byte, object> parameters, ServerState state)
        {
            TrainingState training = state.SignedIn.Trainings.FirstOrDefault(t => t.FighterId == parameters.ToDTO<FinishTrainingRequest>().FighterId);
            if (training == null)
            {
                return Handlers.Error(CustomErrorCode.CanNotFindTraining, "No training");
            }
            if (Handlers.Now() < FinishAt(state, training))
            {
                return Handlers.Error(CustomErrorCode.CanNotFinishTrainingInProgress, "Training in progress");
            }
            return Handlers.Ok(new FinishTrainingResponse(EndTraining(state, training, new ChangePropertiesDTO())));
        }

        // Finish a running training now for the fee of the seconds it has left.
        private static OperationResponse CompleteTraining(Dictionary<byte, object> parameters, ServerState state)
        {
            TrainingState training = state.SignedIn.Trainings.FirstOrDefault(t => t.FighterId == parameters.ToDTO<CompleteTrainingRequest>().FighterId);
            if (training == null)
            {
                return Handlers.Error(CustomErrorCode.CanNotFindTraining, "No training");
            }
            int secondsLeft = Math.Max(0, FinishAt(state, training) - Handlers.Now());
            var type = state.Row(StorageKeyType.TrainingTypes, training.StorageTrainingId);
            var fee = new ItemIdCount(type[1].Value<short>(), CompleteFee(state, secondsLeft));
            var changes = new ChangePropertiesDTO();
            if (!Pay(state, fee, changes))
            {
                return Handlers.Error(CustomErrorCode.InsufficientFunds, "Cannot pay " + fee);
            }
            return Handlers.Ok(new CompleteTrainingResponse(EndTraining(state, training, changes)));
        }

        // End a fighter's rest now for the resting fee.
        private static OperationResponse CompleteResting(Dictionary<byte, object> parameters, ServerState state)
        {
            long fighterId = parameters.ToDTO<CompleteRestingRequest>().FighterId;
            if (!state.SignedIn.RestingFighters.Contains(fighterId))
            {
                return Handlers.Error(CustomErrorCode.CompleteRestingFailed, "Fighter " + fighterId + " is not resting");
            }
            var fee = new ItemIdCount(state.Storage[(byte)StorageKeyType.QuickFight].Values.First()[0].Value<string>().Split(';')[0]);
            var changes = new ChangePropertiesDTO();
            if (!Pay(state, fee, changes))
            {
                return Handlers.Error(CustomErrorCode.InsufficientFunds, "Cannot pay " + fee);
            }
            state.SignedIn.RestingFighters.Remove(fighterId);
            return Handlers.Ok(new CompleteRestingResponse(changes));
        }

        // Tells the user of the trainings and rests whose end time is in (from, to]; a rest that ends is over.
        public static void PushEnded(ServerState state, int from, int to)
        {
            foreach (TrainingState training in state.SignedIn.Trainings.Where(t => FinishAt(state, t) > from && FinishAt(state, t) <= to))
            {
                PushFinished(state, "Training", new JObject { { "fighter_id", training.FighterId }, { "trainer_id", training.StorageTrainerId } });
            }
            foreach (long fighterId in state.RestsEnd.Where(r => r.Value > from && r.Value <= to).Select(r => r.Key))
            {
                state.SignedIn.RestingFighters.Remove(fighterId);
                PushFinished(state, "Resting", new JObject { { "fighter_id", fighterId } });
            }
        }

        private static void PushFinished(ServerState state, string name, JObject data)
        {
            state.PushEvent((byte)CustomEventCode.FighterStatusFinished, new Dictionary<byte, object> { { (byte)CustomParameterCode.CustomEventContent, new JObject { { "name", name }, { "data", data } }.ToString() } });
        }

        private static int FinishAt(ServerState state, TrainingState training)
        {
            int minutes = state.Row(StorageKeyType.TrainingTypes, training.StorageTrainingId)[3].Value<int>()
                + state.Row(StorageKeyType.Trainers, training.StorageTrainerId)[7].Value<int>();
            GymItemState item = state.SignedIn.GymItems.FirstOrDefault(i => i.Id == training.GymItemId);
            int reduce = item == null ? 0 : state.Row(StorageKeyType.Items, item.StorageItemId)[3].Value<int>();
            return training.Created + (int)(minutes * (100 - reduce) / 100.0f * 60);
        }

        // The fee of the first TrainingCompletes row that covers the seconds left (rows keyed by the most seconds they cover).
        private static int CompleteFee(ServerState state, int secondsLeft)
        {
            int fee = 0;
            foreach (var row in state.Storage[(byte)StorageKeyType.TrainingCompletes].OrderBy(r => r.Key))
            {
                fee = row.Value[0].Value<int>();
                if (secondsLeft <= row.Key)
                {
                    break;
                }
            }
            return fee;
        }

        private static bool Pay(ServerState state, ItemIdCount fee, ChangePropertiesDTO changes)
        {
            if (!state.SignedIn.User.Pay(new[] { fee }))
            {
                return false;
            }
            changes.ChangedCountableItems = new[] { new CountableItemDTO(fee.ItemId, state.SignedIn.User.Item(fee.ItemId)) }.ToDictionaryList();
            return true;
        }

        // Raise the trained skills (each by the trainer's points, up to the trainer's value; fight skills within the
        // total cap), remove the training: its fighter, trainer and item are free again.
        private static ChangePropertiesDTO EndTraining(ServerState state, TrainingState training, ChangePropertiesDTO changes)
        {
            FighterState fighter = state.SignedIn.Fighters.First(f => f.Id == training.FighterId);
            JArray trainer = state.Row(StorageKeyType.Trainers, training.StorageTrainerId);
            var trainedSkills = state.Row(StorageKeyType.TrainingTypes, training.StorageTrainingId)[0].Values<int>().ToList();
            var skillRows = state.Storage[(byte)StorageKeyType.Skills];
            Func<byte, bool> isFightSkill = id => skillRows.ContainsKey(id) && skillRows[id][0].Value<bool>();
            int cap = state.Storage[(byte)StorageKeyType.Configs][(long)ConfigTypes.maximum_total_skills][0].Value<int>();
            int spent = fighter.Skills.Where(s => isFightSkill(s.Key)).Sum(s => s.Value);
            var changed = new List<FighterSkillFullDTO>();
            foreach (JProperty skill in ((JObject)trainer[0]).Properties())
            {
                byte id = byte.Parse(skill.Name);
                short current;
                if (!trainedSkills.Contains(id) || !fighter.Skills.TryGetValue(id, out current) || skill.Value.Value<int>() <= current)
                {
                    continue;
                }
                int increase = Math.Min(trainer[1].Value<int>(), skill.Value.Value<int>() - current);
                if (isFightSkill(id))
                {
                    increase = Math.Min(increase, cap - spent);
                    if (increase <= 0) continue;
                    spent += increase;
                }
                fighter.Skills[id] = (short)(current + increase);
                changed.Add(new FighterSkillFullDTO(fighter.Id, id, fighter.Skills[id]));
            }
            state.SignedIn.Trainings.Remove(training);
            changes.ChangedFighterSkills = changed.ToDictionaryList();
            changes.DeletedTrainingFighterIds = new[] { training.FighterId };
            return changes;
        }
    }
}
