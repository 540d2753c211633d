using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using Winform_Spread7_2_DemoShow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens KemuForm as the program does, and chooses items of its right-click menu.</summary>
static class TestForm
{
    static TestForm()
    {
        // KemuForm appends ..\..\ to the base directory, which ends with a separator for a program;
        // under Mono, xunit's AppDomain gives it none, so it is added here.
        var setup = (AppDomainSetup)typeof(AppDomain).GetMethod("getSetup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(AppDomain.CurrentDomain, null);
        setup.ApplicationBase += "/";
    }

    internal static KemuForm Open() => new KemuForm();

    internal static FpSpread Grid(this KemuForm form) =>
        (FpSpread)typeof(KemuForm).GetField("fpSpread1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>Clicks the menu item, submenus included, with this text.</summary>
    internal static ToolStripMenuItem Choose(this KemuForm form, string text)
    {
        ToolStripMenuItem item = form.Grid().ContextMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(top => new[] { top }.Concat(top.DropDownItems.OfType<ToolStripMenuItem>()))
            .Single(i => i.Text == text);
        item.PerformClick();
        return item;
    }
}
