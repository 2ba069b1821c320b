using Evtetix.Cvb.Forms.Tests;
using Xunit;

namespace Evtetix.Cvb.Forms.Tests
{
    public class SmokeTest
    {
        [Fact]
        public void PanoramaFitsTheImage()
        {
            using (var image = new Image(100, 50))
            using (var f = new DisplayForm(image))
            {
                Assert.Equal(1.9, f.Display.PanoramaZoomFactor, 3);
            }
        }
    }
}
