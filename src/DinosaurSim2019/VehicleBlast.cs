/*
 * Handles a vehicle's damage and its one-time destruction. The blast swaps the intact mesh for the
 * wrecked one, lights the fire, plays a sound, reports a Vehicles death to TargetManager and
 * retags the object. OnEnable and ResetVehicle restore state so pooled vehicles can be reused.
 */
using UnityEngine;

namespace DinosaurSim2019
{
	public class VehicleBlast : MonoBehaviour 
	{
        public MeshRenderer NewCarMesh;
        public MeshRenderer OldCarMesh;

        public GameObject FireParticle;
        private Rigidbody _rigidBody;

        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip[] BlastsSounds;

        public float health;

        private bool Blasted;

        private void Awake()
        {
            if (NewCarMesh)
            {
                NewCarMesh.enabled = true;
            }
            if (OldCarMesh)
            {
                OldCarMesh.enabled = false;
            }
            if (FireParticle)
                FireParticle.SetActive(false);
            _rigidBody = GetComponent<Rigidbody>();
        }
		/// <summary>
		/// Health drops only while it is positive, so the blast comes on the hit after it reaches
		/// zero: health 10 with damage 10 leaves 0, and the next call blasts.
		/// </summary>
		public void CheckVehicleHealth(float damage)
		{
			if (health > 0.0f)
			{
				health -= damage;
			} 
			else if(health <= 0.0f && !Blasted)
			{
				BlastVehicle(true);
			}
		}

		/// <summary>
		/// The Blasted flag turns repeat calls into no-ops, and requireForce adds an upward impulse
		/// of 10 at the object's position.
		/// </summary>
		public void BlastVehicle(bool requireForce = false)
		{
			if(Blasted)
				return;
			Blasted = true;
            if (requireForce)
			    _rigidBody.AddForceAtPosition(Vector3.up * 10, transform.position, ForceMode.Impulse);

            if (NewCarMesh)
            {
                NewCarMesh.enabled = false;
            }
            if (OldCarMesh)
            {
                OldCarMesh.enabled = true;
            }
            if (FireParticle)
            	FireParticle.SetActive(true);

            if (TargetManager.Instance)
			{
				TargetManager.Instance.DeathObject(LevelManagerHandler.TargetTypes.Vehicles);
			}

			audioSource.Play();


			// AI cars go inactive after 5 seconds, which frees them for reuse from TargetManager's
			// pool.
			if (this.GetComponent<AI.AICarController>())
			{
				Invoke("SendToPool", 5f);
                gameObject.tag = "ObjectBlasted";
            }
            else
            {

                gameObject.tag = "ObjectBlasted";
            }
        }

        /// <summary>
        /// Restores the meshes and fire and clears Blasted, but leaves health and the tag as they
        /// are.
        /// </summary>
        public void ResetVehicle()
        {
            Blasted = false;
            if (NewCarMesh)
            {
                NewCarMesh.enabled = true;
            }
            if (OldCarMesh)
            {
                OldCarMesh.enabled = false;
            }
            if (FireParticle)
                FireParticle.SetActive(false);

        }
        private void OnEnable()
        {
            this.gameObject.tag = "CarObject";
            Blasted = false;
        }
		void SendToPool()
		{
			this.gameObject.SetActive(false);
		}
    }
}
