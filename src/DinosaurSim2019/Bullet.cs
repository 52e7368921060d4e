/*
 * Moves a bullet toward a world point and applies damage when it arrives. The shooter fills
 * Direction, hitPoint and damage values. Each frame the bullet steps toward Direction and, within
 * 1 unit of it, checks the stored raycast hit. Enemy bullets damage a Player-tagged object. Player
 * bullets damage vehicles, army soldiers, VehicleBlast objects and AI humans. The bullet then
 * places a pooled impact effect and deactivates itself.
 */
using UnityEngine;
using DinosaurSim2019;
using DinosaurSim2019.AI;

namespace DinosaurSim2019
{
    public class Bullet : MonoBehaviour
    {


        public float Speed = 10f;
        [HideInInspector]
        public Vector3 Direction;
        [HideInInspector]
        public RaycastHit hitPoint;
        [HideInInspector]
        public float PlayerHealthDamagevalue = 10;
        [HideInInspector]
        public float EnemyHealthDamagevalue = 5;

       
        GameObject impact;

        [HideInInspector]
        public bool PlayerBullet; // use for AI shooting on AI

        void OnEnable()
        {

        }

        /// <summary>
        /// Resets the flags so the next use starts as an enemy bullet with damage 10. Army
        /// overwrites the damage with 4 when its ray hits.
        /// </summary>
        void OnDisable()
        {
            PlayerBullet = false;
            PlayerHealthDamagevalue = 10;
        }

        void Update()
        {
            // MoveTowards never overshoots. At Speed 10 and 60 frames per second the bullet
            // advances about 0.17 units per frame.
            transform.position = Vector3.MoveTowards(transform.position, Direction, Speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, Direction) < 1f)
            {
                // A RaycastHit that was never filled has no transform, so no damage is dealt, only
                // the impact effect.
                if (hitPoint.transform != null)
                {
                    if (!PlayerBullet)
                    {
                        // damage player
                        if (hitPoint.transform.CompareTag("Player"))
                        {
                            PlayerController.Instance.DecreasePlayerHealth(PlayerHealthDamagevalue);
                        }
                    }
                    else
                    {
                        //destroy vechile
                        if (hitPoint.transform.CompareTag("Tank"))
                        {
                            hitPoint.transform.GetComponent<TankVehicle>().CheckVehicleHealth(EnemyHealthDamagevalue);
                        }
                        else if (hitPoint.transform.CompareTag("Jeep"))
                        {
                            hitPoint.transform.GetComponent<JeepVehicle>().CheckVehicleHealth(EnemyHealthDamagevalue);
                        }
                        else if (hitPoint.transform.CompareTag("Choper"))
                        {
                            hitPoint.transform.GetComponent<Choper>().CheckVehicleHealth(EnemyHealthDamagevalue);
                        }
                        else if (hitPoint.transform.CompareTag("Hover"))
                        {
                            hitPoint.transform.GetComponentInParent<HoverHelicopter>().CheckVehicleHealth(EnemyHealthDamagevalue);
                        }
                        // Destroy AI
                        else if (hitPoint.transform.CompareTag("AIArmy"))
                        {
                            hitPoint.transform.GetComponentInParent<Army>().DecreaseHealth(EnemyHealthDamagevalue);
                        }

                        // destroy building
                        if (hitPoint.transform.GetComponent<VehicleBlast>())
                        {
                            hitPoint.transform.GetComponent<VehicleBlast>().CheckVehicleHealth(EnemyHealthDamagevalue);
                        }

                        if(hitPoint.transform.GetComponent<DinosaurSim2019.AI.AIController>())
                        {
                            // AIController receives the hit object's tag rather than a damage
                            // amount.
                            hitPoint.transform.GetComponent<DinosaurSim2019.AI.AIController>().DecreaseHealth(hitPoint.transform.tag);
                        }
                        

                    }

                }

                // show the impact effect when the bullet reaches its destination
                impact = ObjectPooler.Instance.GetPooledObject("BulletImpact");
                impact.transform.position = transform.position;
                impact.SetActive(true);
                // Deactivating the bullet runs OnDisable, which clears its flags before the next
                // use.
                gameObject.SetActive(false);
            }
        }
    }
}
