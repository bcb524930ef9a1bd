namespace ObroZa.Models
{
    /// <summary>
    /// A course and the code of the machine it was activated for.
    /// </summary>
    public class AppMachineCourse
    {
        public string ProductName { get; set; }
        public string AppMachineCode { get; set; }
    }
}
