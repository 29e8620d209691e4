/*
 * Drives the options pages as a console program. Main opens every page once, then runs each input
 * line as an action until input ends and writes out the result. RunAction checks the page, control
 * and row named on the line, acts on the control as a user would, and prints the page's controls
 * through PrintPage. Any exception becomes a single error line instead. OpenOptionsDialog fills
 * OpenPages, and every action reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal partial class Module1
{
    // The open pages by the names the actions use.
    internal static readonly Dictionary<string, int> OpenPages = new Dictionary<string, int>();

    internal static int Main(string[] args)
    {
        int result;
        string line;
        // Without an argument, the output folder is the empty string.
        OpenOptionsDialog(new OptionsDialogHost(), args.Length > 0 ? args[0] : "");
        while ((line = Console.ReadLine()) != null)
        {
            // Every result already ends with a newline, so Write is used rather than WriteLine.
            Console.Write(RunAction(line));
        }
        result = 0;
        return result;
    }

    // Opens the pages and loads the configuration into each page that has LoadConfig.
    internal static unsafe void OpenOptionsDialog(ManagedInterfaces.ITormeraOptionsDialog dialog, string outputFolder)
    {
        CConfigData* configData;
        PageClass pageClass;
        OpenPages["output"] = (int)CreateOutputAndMOPage(dialog);
        OpenPages["plugins"] = (int)CreatePluginsPage(dialog);
        OpenPages["radio"] = (int)CreateRadioAndWishPage(dialog);
        OpenPages["ui"] = (int)CreateUISettingsPage(dialog);
        OpenPages["info"] = (int)CreatePluginInfoDlg();
        // CConfigData is five bytes: the output folder CString at +0 and the flag byte at +4. The
        // CString is initialised before SetString so that SetString has an old buffer to give
        // back.
        configData = (CConfigData*)@new((uint)sizeof(CConfigData));
        InitString((ATL.CSimpleStringT*)configData);
        SetString((ATL.CStringW*)configData, outputFolder);
        *(bool*)((int)configData + 4) = ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin;
        // Only the output and radio pages have a LoadConfig. The plugins and UI pages are
        // PageClass without one, and the info dialog is not a PageClass at all, so the as cast
        // yields null for it.
        foreach (int page in OpenPages.Values)
        {
            pageClass = WindowOf((void*)page).Class as PageClass;
            if (pageClass != null && pageClass.LoadConfig != null)
            {
                ((delegate*<void*, CConfigData*, void>)pageClass.LoadConfig)((void*)page, configData);
            }
        }
    }

    // Runs one action line, as the user would act on the page, and gives the page's controls after it.
    internal static unsafe string RunAction(string line)
    {
        string result;
        string[] words;
        int page;
        Window control;
        PageClass pageClass;
        ATL.CStringW* warning;
        result = "";
        // A line reads PAGE ACTION [CONTROL [ARGS...]], split on single spaces, so a doubled space
        // produces an empty word.
        words = line.Trim().Split(' ');
        try
        {
            if (!OpenPages.TryGetValue(words[0], out page) || words.Length < 2)
            {
                throw new ArgumentException("give PAGE ACTION, PAGE one of output, plugins, radio, ui, info");
            }
            // The control id is matched as text against each child's Id.
            control = words.Length < 3 ? null : WindowOf((void*)page).Children.Find(child => child.Id.ToString() == words[2]);
            // Every action except show and ok needs a control id, and any id given must match a
            // child.
            if (words.Length > 2 && control == null || words[1] != "show" && words[1] != "ok" && words.Length < 3)
            {
                throw new ArgumentException("the page has no such control");
            }
            // Only add skips this check, so rows can be put into a list that is disabled or
            // hidden.
            if (control != null && words[1] != "add" && !(control.Enabled && control.Visible))
            {
                throw new ArgumentException("control " + control.Id + " is disabled or hidden and does not answer");
            }
            // add and select need a list control. select takes a row from -1 up to Rows.Count - 1,
            // with -1 accepted as well.
            if ((words[1] == "add" || words[1] == "select") && !control.Kind.StartsWith("list") || words[1] == "select" && (int.Parse(words[3]) < -1 || int.Parse(words[3]) >= control.Rows.Count))
            {
                throw new ArgumentException("control " + control.Id + " has no such row");
            }
            switch (words[1])
            {
                case "show":
                    break;
                case "add":
                    control.Rows.Add(new ListRow { Data = int.Parse(words[3]), Text = string.Join(" ", words, 4, words.Length - 4) });
                    break;
                case "select":
                    UserSelect(control, int.Parse(words[3]));
                    break;
                case "check":
                    // On a list, this sets the Check of row words[3] to words[4] directly. On a
                    // check box, words[3] is the wanted state and the box is clicked only when its
                    // state differs, so sending the same check line twice clicks once.
                    if (control.Kind != "check")
                    {
                        control.Rows[int.Parse(words[3])].Check = int.Parse(words[4]);
                    }
                    else if (control.Check != int.Parse(words[3]))
                    {
                        UserClick(control);
                    }
                    break;
                case "text":
                    control.Text = string.Join(" ", words, 3, words.Length - 3);
                    break;
                case "click":
                    UserClick(control);
                    break;
                case "ok":
                    // The controls are saved into the page first, so HasWarning judges the edited
                    // values.
                    UpdateData((CWnd*)page, 1);
                    pageClass = WindowOf((void*)page).Class as PageClass;
                    if (pageClass != null)
                    {
                        // A four-byte CString is made for the call and freed after it; its text is
                        // printed only when HasWarning returns true.
                        warning = (ATL.CStringW*)@new(4);
                        InitString((ATL.CSimpleStringT*)warning);
                        if (((delegate*<void*, ATL.CStringW*, bool>)pageClass.HasWarning)((void*)page, warning))
                        {
                            result = "warning: " + new string(GetString((ATL.CSimpleStringT*)warning)) + "\n";
                        }
                        DestroyString(warning);
                        delete(warning, 4);
                    }
                    break;
                default:
                    throw new ArgumentException("unknown action " + words[1]);
            }
            // This is reached only when nothing threw, so a failed action prints its error line
            // instead of the page.
            result = result + PrintPage(words[0], WindowOf((void*)page));
        }
        catch (Exception exception)
        {
            // Parse failures and missing or out-of-range words also land here, each reported with
            // its exception message.
            result = "error: " + line + ": " + exception.Message + "\n";
        }
        return result;
    }

    internal static string PrintPage(string name, Window page)
    {
        string result;
        StringBuilder text;
        int index;
        text = new StringBuilder(name + " page\n");
        foreach (Window control in page.Children)
        {
            // Each control line holds two spaces, the id, the kind, enabled or disabled, and "
            // hidden" only when the control is not visible.
            text.Append("  " + control.Id + " " + control.Kind + (control.Enabled ? " enabled" : " disabled") + (control.Visible ? "" : " hidden"));
            if (control.Kind == "check")
            {
                text.Append(control.Check != 0 ? " [x]" : " [ ]");
            }
            if (control.Kind == "edit")
            {
                text.Append(" \"" + control.Text + "\"");
            }
            text.Append("\n");
            for (index = 0; index < control.Rows.Count; index = index + 1)
            {
                // Bit 2 of a row's State marks the row as selected.
                text.Append("    row " + index + (control.Rows[index].Check != 0 ? " [x]" : " [ ]") + " data " + control.Rows[index].Data + " " + control.Rows[index].Text + ((control.Rows[index].State & 2) != 0 ? " (selected)" : "") + "\n");
            }
        }
        result = text.ToString();
        return result;
    }
}
