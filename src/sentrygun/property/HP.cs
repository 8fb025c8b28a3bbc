/*
 * Holds a sentry gun's current and maximum hit points, with Damaged and Healed keeping current
 * between zero and the maximum.
 */
using UnityEngine;

namespace sentrygun.property
{
    public class HP
    {
        private float max;
        public float current;

        /// <summary>
        /// Write-only: setting it resets both max and current, so a value of 50 gives full HP of
        /// 50.
        /// </summary>
        public float initail
        {
            set
            {
                this.max = value;
                this.current = value;
            }
        }

        public bool isDead
        {
            get
            {
                return current <= 0;
            }
        }

        public float ratio
        {
            get
            {
                // A max of zero returns 0 instead of dividing by zero.
                return (max > 0 ? this.current / this.max : 0);
            }
        }

        public void Damaged(ref HitDecision hitDecision)
        {
            current -= hitDecision.hitDamage;
            if (current < 0)
            {
                current = 0;
            }
        }

        public void Healed(float amount)
        {
            current += amount;
            current = (current > max ? max : current);
        }
    }
}
