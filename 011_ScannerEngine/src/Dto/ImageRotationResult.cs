/*
 * Carries image bytes together with a current rotation value.
 */
namespace Scanner.Engine.Dto
{
    public class ImageRotationResult
    {
        public byte[] Image { get; set; }
        public int CurrentRotation { get; set; }
    }
}
