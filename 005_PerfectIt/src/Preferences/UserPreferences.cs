/*
 * Holds the user's settings in memory and persists them through an injected repository as a text
 * file of ";key = value" lines. Most settings are properties backed by the Tracker under string
 * keys, so they are saved; the Started* flags live in plain fields and are never written. The
 * selected checks are kept as a list, mirrored into a pipe-joined string entry only when saving,
 * and parsed back from that entry after loading. Construction and Read both reset everything to
 * defaults first, so keys absent from the file keep their default values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TorvoTor.PerfectIt.Core;
using TorvoTor.PerfectIt.Core.DataTypes;
using TorvoTor.PerfectIt.Core.Checks.Configuration;
using TorvoTor.PerfectIt.DataTypes.Checks;
using TorvoTor.PerfectIt.DataTypes.Styles;
using PerfectIt.Helpers;
using TorvoTor.Logging;
using TorvoTor.Logging.NLog.Tracer;
using TorvoTor.Logging.NLog.Tracer.Adapters;

namespace PerfectIt.Preferences
{

  public class UserPreferences
  {
    private static LoggerAdapter logger = LogManagerAdapter.GetLogger(typeof(UserPreferences));
    /// <summary>
    /// preferences repository used for persistent storage
    /// </summary>
    private readonly IPreferencesRepository preferencesRepository;

    /// <summary>
    /// defaultStyleIn must be assigned before SetDefaults runs, because SetDefaults builds both
    /// style settings from it.
    /// </summary>
    public UserPreferences(IPreferencesRepository repository, StyleId defaultStyle)
    {
      using (var t = logger.TraceEnter(new MethodTraceInfo().WithParameters(repository, defaultStyle)))
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        TrackedItems = new Tracker();
        try
        {
          preferencesRepository = repository ?? throw new ArgumentNullException(nameof(repository));
          defaultStyleIn = defaultStyle ?? throw new ArgumentNullException(nameof(defaultStyle));

          SetDefaults();
        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
        t.TraceLeave(startTimestamp);
      }
    }

    /// <summary>
    /// tracked (and thus persistent) preference items
    /// </summary>
    public Tracker TrackedItems { get; }

    #region Checks
    public List<CheckType> SelectedChecks
    {
      get
      {
        // A null backing list yields a fresh empty list on each get, so changes made to that list
        // are not kept.
        return selectedChecksValue ?? new List<CheckType>();
      }
      set
      {
        selectedChecksValue = value;
      }
    }

    private string SelectedChecksString
    {
      get { return TrackedItems.Get<string>("SelectedChecks"); }
      set { TrackedItems.Set("SelectedChecks", value); }
    }
    #endregion

    #region General
    public bool BalloonHelp
    {
      get { return TrackedItems.Get<bool>("BalloonHelp"); }
      set { TrackedItems.Set("BalloonHelp", value); }
    }

    public bool RevisionsModeWarning
    {
      get { return TrackedItems.Get<bool>("RevisionsModeWarning"); }
      set { TrackedItems.Set("RevisionsModeWarning", value); }
    }

    /// <summary>
    /// Stored as an int so that it round-trips: Read parses the saved digits back into an int
    /// through ParsePref before this cast.
    /// </summary>
    public RevisionsMode RevMode
    {
      get { return (RevisionsMode)TrackedItems.Get<int>("RevMode"); }
      set { TrackedItems.Set("RevMode", (int)value); }
    }

    public StyleId DefaultStyle
    {
      get
      {
        var defaultStyleString = TrackedItems.Get<string>("DefaultStyle");

        // An empty or missing entry falls back to the style named by StyleListHelper.MyStyleName,
        // not to the style given to the constructor.
        return string.IsNullOrEmpty(defaultStyleString) ? StyleId.New(StyleListHelper.MyStyleName) : StyleId.New(defaultStyleString.Trim());
      }
      set { TrackedItems.Set("DefaultStyle", value.ToString()); }
    }

    public StyleId CurrentStyle
    {
      get
      {
        var currentStyleString = TrackedItems.Get<string>("CurrentStyle");

        // A blank entry follows DefaultStyle, so an unset current style tracks the default.
        return string.IsNullOrWhiteSpace(currentStyleString) ? DefaultStyle : StyleId.New(currentStyleString.Trim());
      }
      set { TrackedItems.Set("CurrentStyle", value.ToString()); }
    }

    public bool JumpLocation
    {
      get { return TrackedItems.Get<bool>("JumpToLocation"); }
      set { TrackedItems.Set("JumpToLocation", value); }
    }

    public bool JumpError
    {
      get { return TrackedItems.Get<bool>("JumpToError"); }
      set { TrackedItems.Set("JumpToError", value); }
    }

    public bool FastMode
    {
      get { return TrackedItems.Get<bool>("FastMode"); }
      set { TrackedItems.Set("FastMode", value); }
    }

    public bool ShowAutosaveNotification
    {
      get { return TrackedItems.Get<bool>("ShowAutosaveNotification"); }
      set { TrackedItems.Set("ShowAutosaveNotification", value); }
    }

    public bool StartedWithRulers
    {
      get { return startedWithRulersValue; }
      set { startedWithRulersValue = value; }
    }

    public bool StartedWithRevisions
    {
      get { return startedWithRevisionsValue; }
      set { startedWithRevisionsValue = value; }
    }

    public bool StartedSearchMatchCase
    {
      get { return startedSearchMatchCaseValue; }
      set { startedSearchMatchCaseValue = value; }
    }
    public bool StartedSearchMatchWild
    {
      get { return startedSearchMatchWildValue; }
      set { startedSearchMatchWildValue = value; }
    }
    #endregion

    /// <summary>
    /// Tries int, then double, then bool, so "3" becomes an int, "3.5" a double and "True" a bool;
    /// anything else stays a string. The order matters, since trying double first would turn every
    /// whole number into a double.
    /// </summary>
    private static object ParsePref(string pref)
    {
      int i;
      if (int.TryParse(pref, out i))
        return i;
      double d;
      if (double.TryParse(pref, out d))
        return d;
      bool b;
      if (bool.TryParse(pref, out b))
        return b;
      return pref;
    }

    public void Read()
    {
      using (var t = logger.TraceEnter())
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        try
        {
          // Defaults are applied before loading, so a missing file or missing keys leave the
          // default values in place.
          SetDefaults();
          if (preferencesRepository.Exists)
          {
            using (var r = preferencesRepository.GetNewReader())
            {
              string lineOfFile;
              while ((lineOfFile = r.ReadLine()) != null)
              {
                // Only lines that start with ';' and contain " = " after it count. For ";FastMode
                // = True", equalPos is 9, the key is characters 1 to 8 ("FastMode"), and the value
                // is the 4 characters after the separator ("True"), which is stored as a bool.
                int start = lineOfFile.IndexOf(";");
                if (start == 0)
                {
                  int equalPos = lineOfFile.IndexOf(" = ");
                  if (equalPos > 0)
                  {
                    string key = lineOfFile.Substring(1, equalPos - 1).Trim();
                    string value = lineOfFile.Substring(equalPos + 3, lineOfFile.Length - equalPos - 3).Trim();

                    TrackedItems.Set(key, ParsePref(value));
                  }
                }
              }
              r.Close();
            }
          }

          // When no check list was loaded, as when the file is absent, the defaults are written
          // out at once; otherwise the list is rebuilt from the saved string.
          if (string.IsNullOrEmpty(SelectedChecksString))
            Write();
          else
            ParseSelectedChecks();
        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
        t.TraceLeave(startTimestamp);
      }
    }

    private void UpdateSelectedChecks()
    {
      // Joins the check ids with '|', the separator that ParseSelectedChecks splits on.
      SelectedChecksString = string.Join("|", SelectedChecks.Select(c => c.Id));
    }

    private void ParseSelectedChecks()
    {
      // Strips every "PerfectIt." occurrence before splitting, so ids saved with that prefix
      // resolve the same as bare ones. Each piece then passes through CheckTypes.GetById and
      // Somes() to build the list.
      String checkNames = SelectedChecksString.Replace("PerfectIt.", string.Empty);

      SelectedChecks = checkNames.Split('|').Select(name => CheckTypes.GetById((CheckId)name)).Somes().ToList();
    }

    public bool Write()
    {
      using (var t = logger.TraceEnter())
      {
        long startTimestamp = Stopwatch.GetTimestamp();
        try
        {
          // Failures while saving are turned into a false return rather than thrown. The outer
          // handler only traces exceptions that escape this block.
          bool value;
          try
          {
            // Must run first so that the saved "SelectedChecks" entry matches the current list.
            UpdateSelectedChecks();

            using (TextWriter w = preferencesRepository.GetNewWriter())
            {
              // Every tracked item is written each time, one ";key = value" line apiece.
              foreach (KeyValuePair<string, object> kvp in TrackedItems.Items)
              {
                w.WriteLine(";{0} = {1}", kvp.Key, kvp.Value);
              }
              w.Close();
            }

            value = true;
          }
          catch
          {
            value = false;
          }

          t.TraceLeave(startTimestamp, value);
          return value;
        }
        catch (Exception ex)
        {
          t.TraceLeave(startTimestamp, $"exception occurred: {ex}");
          throw;
        }
      }
    }

    /// <summary>
    /// Each setter here goes through TrackedItems, except SelectedChecks, so these become the
    /// values written on the next Write. FastMode and the Started* flags are not set here.
    /// </summary>
    private void SetDefaults()
    {
      BalloonHelp = true;
      RevisionsModeWarning = true;
      RevMode = RevisionsMode.All;
      DefaultStyle = StyleId.New(defaultStyleIn.ToString());
      CurrentStyle = StyleId.New(defaultStyleIn.ToString());
      JumpLocation = false;
      JumpError = false;
      ShowAutosaveNotification = true;
      SelectedChecks = CheckTypes.GetDefaultChecks();
    }

    private StyleId defaultStyleIn;
    private List<CheckType> selectedChecksValue;
    private bool startedWithRulersValue = false;
    private bool startedWithRevisionsValue = false;
    private bool startedSearchMatchCaseValue = false;
    private bool startedSearchMatchWildValue = false;
  }
}
