// Stand-in for the paid Damage Numbers Pro asset: instead of spawning a pop-up, it moves to the
// position given and keeps the number, for the screen to show.
using UnityEngine;

namespace DamageNumbersPro
{
    public class DamageNumber : MonoBehaviour
    {
        public float number;

        public DamageNumber Spawn(Vector3 position, float newNumber)
        {
            transform.position = position;
            number = newNumber;
            return this;
        }
    }
}
