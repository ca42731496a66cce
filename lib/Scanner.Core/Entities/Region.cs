using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Region of the schedule; the region code is the key.
    /// </summary>
    public class Region
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
