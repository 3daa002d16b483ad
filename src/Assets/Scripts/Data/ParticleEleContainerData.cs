namespace Assets.Scripts.Data
{
    /// <summary>
    /// Data of the particle effects. The collect effects are set in the scene, so there is
    /// nothing to load at start.
    /// </summary>
    public static class ParticleEleContainerData
    {
        public static void Intial()
        {
        }
    }
}
