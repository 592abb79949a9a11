namespace talmerio.Models
{
    /// <summary>
    /// The automation flag, row Id 1 of the automation table.
    /// </summary>
    public class _Automation
    {
        public int Id { get; set; }
        public bool AutomationOn { get; set; }
    }
}
