/*
 * Abstract totals for a stat holder. Helpers divide each total by a fixed top value to give a
 * ratio.
 */
namespace Mech.Stats.Container
{
    public abstract class Stats
    {
        /// <summary>
        /// Public static and not readonly, so any code can change these denominators at runtime.
        /// </summary>
        public static float MAXED_OUT_POWER_VALUE = 360;
        public static float MAXED_OUT_HEALTH_VALUE = 107017;
        public static float MAXED_OUT_ATTACK_VALUE = 62514;
        public static float MAXED_OUT_SPEED_VALUE = 2020;
        public static float MAXED_OUT_EVASION = 1000;

        public float GetTotalPowerToBestPowerRatio()
        {
            // The int total is promoted to float for the division. For example, TotalPower 180
            // gives 180 / 360 = 0.5. Nothing clamps the result, so totals above the constant give
            // ratios above 1.
            return TotalPower / MAXED_OUT_POWER_VALUE;
        }

        public float GetTotalAttackToBestAttackRatio()
        {
            return TotalAttack / MAXED_OUT_ATTACK_VALUE;
        }

        public float GetTotalMaxAttackToBestAttackRatio()
        {
            return TotalMaxAttack / MAXED_OUT_ATTACK_VALUE;
        }

        public float GetTotalSpeedToBestSpeedRatio()
        {
            return TotalSpeed / MAXED_OUT_SPEED_VALUE;
        }

        public float GetTotalMaxSpeedToBestSpeedRatio()
        {
            return TotalMaxSpeed / MAXED_OUT_SPEED_VALUE;
        }

        public float GetTotalHpToBestHpRatio()
        {
            return TotalHp / MAXED_OUT_HEALTH_VALUE;
        }

        public float GetTotalMaxHpToBestHpRatio()
        {
            return TotalMaxHp / MAXED_OUT_HEALTH_VALUE;
        }

        public float GetTotalEvasionToBestEvationRatio()
        {
            return TotalEvasion / MAXED_OUT_EVASION;
        }

        public float GetTotalMaxEvasionToBestEvationRatio()
        {
            return TotalMaxEvasion / MAXED_OUT_EVASION;
        }

        /// <summary>
        /// Crit chance is the only total typed as float.
        /// </summary>
        public abstract float TotalCritChance { get; }

        public abstract int TotalHp { get; }

        public abstract int TotalMaxHp { get; }

        public abstract int TotalSpeed { get; }

        public abstract int TotalMaxSpeed { get; }

        public abstract int TotalPower { get; }

        public abstract int TotalAttack { get; }
        public abstract int TotalMaxAttack { get; }

        public abstract int TotalEvasion { get; }

        public abstract int TotalMaxEvasion { get; }
    }
}
