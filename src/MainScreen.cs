using System.Collections.Generic;
using System.Linq;
using Common.Operations.DataTransferObjects;

/// <summary>
/// The gym's main screen; it shows the trainings running in the gym.
/// </summary>
public class MainScreen : MMAScreen
{
    public List<TrainingDTO> TrainingElements = new List<TrainingDTO>();

    public override void Init()
    {
        UpdateTrainingElements();
    }

    public void UpdateTrainingElements()
    {
        TrainingElements = Singleton<Assets.Scripts.Helper.TrainingHelper>.Instance.Trainings.Values.Select(t => t.trainingDto).ToList();
    }
}
