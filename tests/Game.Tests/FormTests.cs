/*
 * Exercises BasePopupUI through a small subclass that counts HideComplete calls and exposes the
 * protected listing of AnimatorControler children. The first test checks that a hide completes
 * only while the form is active, and that Show brings up the background at the configured alpha.
 * The second test lists a child controller, plays the hide animation, and reads the controller's
 * private state by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class FormTests : Fresh
{
    /// <summary>
    /// Counts completed hides so that a repeated Hide can be told apart from a real one. The click
    /// and animation-end overrides do nothing.
    /// </summary>
    private class CountingForm : BasePopupUI
    {
        public int hideCompletes;
        protected override void HideComplete() { hideCompletes++; }
        public override void OnClick(GameObject obj) { }
        public override void HideAnimationeEnd() { }
        public void ListControlers() { AddAnimatorControlerList(transform); }
    }

    [Fact]
    public void PopupShowsItsBackgroundAndCompletesAHideOnlyWhenActive()
    {
        CountingForm form = Engine.Place<CountingForm>("/PopupUI/Anchor/CountingForm");
        form.bgAlpha = 0.6f;

        form.Hide();
        // The form is already inactive at this second Hide, so the count stays at 1.
        form.Hide();
        Assert.Equal(1, form.hideCompletes);
        Assert.False(form.gameObject.activeSelf);
        Assert.False(form.bg.gameObject.activeSelf);

        form.Show();
        Assert.True(form.gameObject.activeSelf);
        Assert.True(form.bg.gameObject.activeSelf);
        Assert.Equal(0.6f, form.bg.alpha);
        Assert.True(form.IsDelay);
    }

    [Fact]
    public void HideAnimationPlaysTheExitOfEachControlerThatHasOne()
    {
        CountingForm form = Engine.Place<CountingForm>("/PopupUI/Anchor/CountingForm");
        AnimatorControler exit = Engine.Place<AnimatorControler>("/PopupUI/Anchor/CountingForm/Exit");
        // Only the exit delay is set to zero here. Tick runs after listing, so the placed
        // controller gets its first frame before the hide animation starts.
        exit.进场动画延时 = -1;
        exit.出场动画延时 = 0;
        form.ListControlers();
        Engine.Tick();

        form.PlayHideAnimation();
        Engine.Run(1.5f);

        Assert.True(form.IsDelay);
        FieldInfo state = typeof(AnimatorControler).GetField("当前状态", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(AnimatorControler.动画状态.出场状态, state.GetValue(exit));
    }
}
