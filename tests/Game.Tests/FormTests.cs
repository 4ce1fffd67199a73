using UnityEngine;
using Xunit;

public class FormTests : Fresh
{
    private class CountingForm : BasePopupUI
    {
        public int hideCompletes;
        protected override void HideComplete() { hideCompletes++; }
        public override void OnClick(GameObject obj) { }
        public override void HideAnimationeEnd() { }
    }

    [Fact]
    public void PopupShowsItsBackgroundAndCompletesAHideOnlyWhenActive()
    {
        CountingForm form = Engine.Place<CountingForm>("/PopupUI/Anchor/CountingForm");
        form.bgAlpha = 0.6f;

        form.Hide();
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
}
