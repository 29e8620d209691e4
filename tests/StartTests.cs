using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void SelectionIsRoutedAndBadLinesAreExplained()
    {
        Module1.OpenOptionsDialog(new OptionsDialogHost(), "");
        Module1.RunAction("plugins add 3159 7 Alpha");
        Module1.RunAction("plugins add 3159 8 Beta");
        string page = Module1.RunAction("plugins select 3159 1");
        Assert.Contains("row 1 [ ] data 8 Beta (selected)", page);
        Assert.Contains("3162 button enabled", page);
        Assert.StartsWith("error: plugins select 9999 0:", Module1.RunAction("plugins select 9999 0"));
    }
}
