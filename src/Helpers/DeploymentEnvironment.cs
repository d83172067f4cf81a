namespace PrideRia.Core.Helpers
{
    public enum DeploymentEnvironment
    {
        Dev,     // Development (Internal)
        Qa,       // Quality Assurance (Internal)
        Prod      // Production (External)
    }
}
