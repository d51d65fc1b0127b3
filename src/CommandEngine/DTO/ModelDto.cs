namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a monitor model.
    /// </summary>
    public class ModelDto
    {
        public long ModelId { get; set; }

        public string ModelName { get; set; }
    }
}
