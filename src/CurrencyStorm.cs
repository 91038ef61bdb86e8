/*
 * Init moves the particle emitter to the source object and the target box to the target object,
 * then emits one burst of baseAmount particles. Each release of Space emits another burst of the
 * same size.
 */
using UnityEngine;

public class CurrencyStorm : MonoBehaviour
{
    [SerializeField] private ParticleSystem particles;
    [SerializeField] private Transform targetBox;

    [SerializeField] private int baseAmount = 30;

    public void Init(GameObject source, GameObject target)
    {
        particles.transform.position = source.transform.position;
        targetBox.transform.position = target.transform.position;
        Storm();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            Storm();
        }
    }

    private void Storm()
    {
        particles.Emit(baseAmount);
    }
}
