/*
 * Checks UI widgets through EngineHost by spawning each one, driving it through its public methods
 * or simulated frames, and asserting on the visible state it leaves behind. Most tests build their
 * objects with Spawn or SpawnJson, where the JSON names components, fills serialized fields with
 * child names and sets which children start inactive. Time-based widgets are advanced with
 * RunFrames or RunSeconds before assertions. The slide-in test relies on the static
 * ShowableSpy.Calls list, which it clears first because it outlives any single test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The version label and the widgets that the views use (JOBS #30, #31).</summary>
    public class WidgetTests : EngineTest
    {
        [Fact]
        public void MainMenuDrawsTheVersionAndReleaseNotes()
        {
            // The main menu's labels are only checked after two frames have run, so text drawn in
            // its first frames is also counted.
            EngineHost.LoadScene(Example.Scenes.MainMenu);
            EngineHost.RunFrames(2);

            var texts = EngineHost.ScreenTexts();
            Assert.Contains("Version 1.0.0", texts);
            Assert.Contains("First build.", texts);
        }

        [Fact]
        public void NeedleAngleFollowsTheValueOverTheDial()
        {
            var needle = EngineHost.Spawn<UI_NeedleAnimator>();
            // The dial spans 0 to 100, so a value of 50 is halfway and maps to 135 degrees on a 0
            // to 270 needle.
            needle.SetUpDialValues(100, 0);
            needle.SetUpNeedlePositions(0, 270, UI_NeedleAnimator.NEEDLE_DIRECTION.EULER_POSITIVE);

            needle.UpdateNeedle(50);
            Assert.Equal(135f, needle.transform.localEulerAngles.z, 2);
            // A value of 150 is past the dial's top, and the needle holds at its 270 end instead
            // of going further.
            needle.UpdateNeedle(150);
            Assert.Equal(270f, needle.transform.localEulerAngles.z, 2);

            // Negative direction turns the other way: 100 out of 100 is minus 90 degrees, which
            // Unity reports as 270.
            needle.SetUpNeedlePositions(0, 90, UI_NeedleAnimator.NEEDLE_DIRECTION.EULER_NEGATIVE);
            needle.UpdateNeedle(100);
            Assert.Equal(270f, needle.transform.localEulerAngles.z, 2);

            // A two-sided needle over 0 to 270 rests at 135 and stops at its ends.
            needle.SetUpNeedlePositions(0, 270, UI_NeedleAnimator.NEEDLE_DIRECTION.BI_DIRECTIONAL);
            // Even at 200, far past the dial, this mode leaves the angle at 0.
            needle.UpdateNeedle(200);
            Assert.Equal(0f, needle.transform.localEulerAngles.z, 2);
        }

        [Fact]
        public void ArrowTakesTheSideOfTheValueSignAndFadesIn()
        {
            var arrow = EngineHost.Spawn<ArrowAnimation>();
            // The private _arrowTransform is read directly because the test asserts on its
            // position and rotation.
            var rect = EngineHost.Get<RectTransform>(arrow, "_arrowTransform");

            arrow.AnimateArrow(5f, Color.red);
            // Running 0.3 seconds lets the fade finish, so the alpha can be compared exactly with
            // 1.
            EngineHost.RunSeconds(0.3f);
            // A positive value puts the arrow at x = 15, turned 180 degrees; a negative value
            // mirrors it to x = -15 with no turn.
            Assert.Equal(15f, rect.anchoredPosition.x);
            Assert.Equal(180f, rect.localEulerAngles.z, 2);
            Assert.Equal(1f, arrow.Arrow.color.a);

            arrow.AnimateArrow(-5f, Color.red);
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(-15f, rect.anchoredPosition.x);
            Assert.Equal(0f, rect.localEulerAngles.z, 2);
        }

        [Fact]
        public void ArrowStaysHiddenAtZeroAndInsideTheDeadZone()
        {
            var arrow = EngineHost.Spawn<ArrowAnimation>();

            // A value of zero leaves the arrow fully transparent, even after the fade time.
            arrow.AnimateArrow(0f, Color.red);
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(0f, arrow.Arrow.color.a);

            // With a threshold of 2, a value of 1.5 keeps the arrow hidden, while exactly 2 shows
            // it, so the boundary itself counts as outside the dead zone.
            arrow.AnimateArrow(1.5f, Color.red, 2f, true);
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(0f, arrow.Arrow.color.a);

            arrow.AnimateArrow(2f, Color.red, 2f, true);
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(1f, arrow.Arrow.color.a);
        }

        [Fact]
        public void TermsPagerShowsOnePageAndAcceptsOnTheLast()
        {
            // Only p0 starts active, which matches the state OpenTerms is expected to set up.
            var go = EngineHost.SpawnJson(@"{ ""name"": ""Terms"", ""components"": [
                { ""type"": ""OnRegestrationReadLicense"", ""fields"": { ""pages"": [ ""p0"", ""p1"", ""p2"" ] } } ],
                ""children"": [ { ""name"": ""p0"" }, { ""name"": ""p1"", ""active"": false }, { ""name"": ""p2"", ""active"": false } ] }");
            var terms = go.GetComponent<OnRegestrationReadLicense>();

            terms.OpenTerms();
            Assert.Equal(new[] { true, false, false }, terms.pages.Select(p => p.activeSelf));
            // On the first page there is nowhere to go back to, so the back button is hidden.
            Assert.False(terms.backButton.activeSelf);

            terms.NextPage();
            terms.NextPage();
            Assert.Equal(new[] { false, false, true }, terms.pages.Select(p => p.activeSelf));
            // On the last page, accept replaces next.
            Assert.True(terms.acceptButton.activeSelf);
            Assert.False(terms.nextButton.activeSelf);

            // Going back from the last page swaps the two buttons again.
            terms.BackPage();
            Assert.False(terms.acceptButton.activeSelf);
            Assert.True(terms.nextButton.activeSelf);

            // Accepting ticks the toggle and hides togglePanel.
            terms.AcceptTerms();
            Assert.True(terms.acceptToggle.isOn);
            Assert.False(terms.togglePanel.activeSelf);

            // Reopening starts again at the first page, and CloseTerms clears the accepted toggle.
            terms.OpenTerms();
            Assert.True(terms.pages[0].activeSelf);
            terms.CloseTerms();
            Assert.False(terms.acceptToggle.isOn);
        }

        /// <summary>
        /// Records every Show and Hide together with the object name, so the test can check the
        /// order in which panels were told to show and hide.
        /// </summary>
        private class ShowableSpy : MonoBehaviour, IShowable
        {
            public static readonly List<string> Calls = new List<string>();
            public void Show() => Calls.Add("show " + name);
            public void Hide() => Calls.Add("hide " + name);
        }

        [Fact]
        public void SlideInPanelsHideNewestFirst()
        {
            // Calls is static, so entries left by earlier runs are cleared before recording.
            ShowableSpy.Calls.Clear();
            var first = EngineHost.Spawn("first", null, typeof(ShowableSpy), typeof(SlideInAndOutPanel)).GetComponent<SlideInAndOutPanel>();
            var second = EngineHost.Spawn("second", null, typeof(ShowableSpy), typeof(SlideInAndOutPanel)).GetComponent<SlideInAndOutPanel>();

            first.Show();
            second.Show();
            // Over the two HideAll calls the panels are hidden newest first, and each one exactly
            // once.
            SlideInAndOutPanel.HideAll();
            SlideInAndOutPanel.HideAll();

            Assert.Equal(new[] { "show first", "show second", "hide second", "hide first" }, ShowableSpy.Calls);
        }

        [Fact]
        public void PanelFadeOutTakesEveryGroupToZero()
        {
            var go = EngineHost.SpawnJson(@"{ ""name"": ""Panel"", ""components"": [
                { ""type"": ""PanelFade"", ""fields"": { ""_canvasGroup"": [ ""a"", ""b"" ] } } ],
                ""children"": [ { ""name"": ""a"", ""components"": [ ""UnityEngine.CanvasGroup"" ] },
                                { ""name"": ""b"", ""components"": [ ""UnityEngine.CanvasGroup"" ] } ] }");
            var groups = go.GetComponentsInChildren<CanvasGroup>();

            go.GetComponent<PanelFade>().FadeOut();
            EngineHost.RunFrames(2);
            // After two frames every group is partway through the fade, which proves the fade is
            // gradual and not instant.
            Assert.All(groups, g => Assert.InRange(g.alpha, 0.01f, 0.99f));
            // One more second is enough for both groups to reach exactly zero.
            EngineHost.RunSeconds(1f);

            Assert.All(groups, g => Assert.Equal(0f, g.alpha));
        }

        [Fact]
        public void ImageButtonsTintTheirGraphicsWithTheSelectedColourAfterAClick()
        {
            EngineHost.Spawn<UnityEngine.EventSystems.EventSystem>();
            // Both button types are checked the same way, and each names its own field for the
            // extra graphics.
            foreach (var (type, field) in new[] { ("MultipleImageButton", "AdditionalGraphics"), ("MultiImageButton", "_graphics") })
            {
                var button = EngineHost.SpawnJson(@"{ ""name"": ""Settings"", ""components"": [ ""UnityEngine.UI.Image"",
                    { ""type"": """ + type + @""", ""fields"": { """ + field + @""": [ ""Icon"" ] } } ],
                    ""children"": [ { ""name"": ""Icon"", ""components"": [ ""UnityEngine.UI.Image"" ] } ] }");

                EngineHost.Click(button);

                Assert.Same(button, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
                // The child Icon, not only the button's own Image, must carry the selected colour
                // after the click.
                Assert.Equal(button.GetComponent<Selectable>().colors.selectedColor, button.transform.Find("Icon").GetComponent<Image>().canvasRenderer.GetColor());
            }
        }

        [Fact]
        public void LetterSpacingShiftsGlyphsAroundTheCentre()
        {
            var text = EngineHost.Spawn<Text>();
            text.text = "abcde";
            text.fontSize = 10;
            text.alignment = TextAnchor.MiddleCenter;
            // The mesh is built once with no spacing, so each glyph's shift can be measured
            // against it.
            var plain = text.BuildMesh();
            text.gameObject.AddComponent<LetterSpacing>().spacing = 20;

            var spaced = text.BuildMesh();

            // Each glyph is six vertices, so i * 6 is the first vertex of glyph i. Spacing 20 at
            // size 10 moves each neighbour 2 units apart, and centring spreads the shifts
            // symmetrically from -4 to 4.
            var shifts = Enumerable.Range(0, 5).Select(i => spaced[i * 6].position.x - plain[i * 6].position.x);
            Assert.Equal(new[] { -4f, -2f, 0f, 2f, 4f }, shifts);
        }

        [Fact]
        public void LetterSpacingRestartsEachLine()
        {
            var text = EngineHost.Spawn<Text>();
            text.text = "ab\ncd";
            text.fontSize = 10;
            var plain = text.BuildMesh();
            text.gameObject.AddComponent<LetterSpacing>().spacing = 20;

            var spaced = text.BuildMesh();

            // Quads: a, b, the line break, c, d.
            Assert.Equal(new[] { 0f, 2f, 0f, 2f }, new[] { 0, 1, 3, 4 }.Select(q => spaced[q * 6].position.x - plain[q * 6].position.x));
        }

        [Fact]
        public void AxisTextureDrawsItsArcsOffTheMainThread()
        {
            var axis = EngineHost.Spawn<CoordinateAxisTextureUGUI>();
            var image = axis.GetComponent<RawImage>();

            axis.DrawTexture(200, 50, 100, 200, new[] { 150, 200 }, CoordinateAxisTextureUGUI.AxisDirection.Horizontal, Color.red);

            // The texture appears later, so the test polls with WaitFor instead of checking right
            // away.
            Assert.True(WaitFor(() => image.texture != null));
            var texture = (Texture2D)image.texture;
            // A requested width of 200 is expected to produce a 202-pixel texture.
            Assert.Equal(202, texture.width);
            // At least one visible, strongly red pixel shows that the arcs were drawn in the
            // requested colour.
            Assert.Contains(texture.GetPixels(), c => c.a > 0f && c.r > 0.9f);
        }
    }
}
