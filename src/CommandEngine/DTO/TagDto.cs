namespace IXVEVO.Displays.CommandEngine.DTO
{
    /// <summary>
    /// Transfer object of a tag.
    /// </summary>
    public class TagDto
    {
        public long TagId { get; set; }

        public string TagUniqueName { get; set; }

        public string TagName { get; set; }
    }
}
