/*
 * Names an image by id and gives its current rotation value.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class ImageRotationArg
    {
        public Guid ImageId { get; set; }
        public int CurrentRotation { get; set; }
    }
}
