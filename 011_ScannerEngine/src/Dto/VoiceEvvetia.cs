/*
 * Plain record holding an id, a VoiceAuditoryId, a number and a full file name.
 */
namespace Scanner.Engine.Dto
{
    public class VoiceEvvetia
    {
        public int Id { get; set; }
        public int VoiceAuditoryId { get; set; }
        public string Number { get; set; }
        public string FullFileName { get; set; }
    }
}
