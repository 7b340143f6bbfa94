/*
 * Checks text layout with the shipped font scaled to size 30. A centred TextLabel starts its text
 * at half the spare width, and doubling the text more than doubles its measured width. A TextField
 * wraps at lineWidth and shrinks with fontScale. A label built from a name and size measures like
 * one built from the resource.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Xunit;

namespace Melrelix.Tests.Resources
{
    public class TextTests
    {
        [Fact]
        public void textMeasuresAlignsAndWraps()
        {
            ContentTests.useShippedContent();
            var resource = new FontResource("fonts/CommonBundle/font1");
            resource.load();
            var font = new DisplayFont { resource = resource, scale = 30 / FontResource.BASE_SIZE };

            GameThread.invoke(() =>
            {
                var label = new TextLabel(font) { text = "Level 12", hAlignment = HAlign.CENTER, width = 200 };
                var lineHeight = label.textHeight;
                Assert.InRange(lineHeight, 25, 40);
                Assert.InRange(label.textWidth, 60, 160);
                // In a 200-wide box the text starts at (200 − textWidth) / 2, truncated to an int.
                // A text width of 130 gives 35.
                Assert.Equal((int)((200 - label.textWidth) / 2), label.internalBounds.X);
                var width = label.textWidth;
                label.text = "Level 12 Level 12";
                Assert.True(label.textWidth > width * 2);

                var field = new TextField(font) { text = "one two three four five six seven eight", lineWidth = 150 };
                // At 150 wide the eight words need at least three lines, and no wrapped line may
                // exceed 150.
                Assert.True(field.textHeight >= lineHeight * 3);
                Assert.True(field.textWidth <= 150);
                var height = field.textHeight;
                field.fontScale = 0.5f;
                Assert.True(field.textHeight < height);
                field.lineWidth = 0;
                // With lineWidth 0 the text must sit on one line, which at fontScale 0.5 is 0.4 to
                // 0.6 of a full-size line height.
                Assert.InRange(field.textHeight, lineHeight * 0.4f, lineHeight * 0.6f);

                var named = new TextLabel("DR Agu", 30) { text = "Level 12 Level 12" };
                Assert.Equal(label.textWidth, named.textWidth, 1);
            });
        }
    }
}
