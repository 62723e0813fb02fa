/*
 * Builds the history UI in code: the range's history panel, the menu's past-sessions browser and
 * the statistics window, as GameObjects spawned under a canvas with their components. Parts are
 * handed to the views through Set, which writes a component's field by name, so the views find
 * their pieces without a saved scene. Templates such as rows, club blocks and shot buttons are
 * built once, wired, then made inactive, and per-copy listeners go through Listener. The small
 * helpers Row, Cells and Label, plus the account file's Button, make the parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The shot history panel (table, graph and export), the past-sessions browser and the statistics window. Children
    /// named like a component's fields are the ones the scene fills those fields with; templates are inactive.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>Sessions per page of the past-sessions browser.</summary>
        private const int SessionsPerPage = 2;

        /// <summary>A row's cells in column order; the last four are the club columns of the extended view.</summary>
        private static readonly string[] RowCells = { "_ballSpeed", "_launchAngle", "_backSpin", "_sideSpin", "_sideAngle", "_offline",
            "_carry", "_roll", "_total", "_flightTime", "_descentAngle", "_height", "_clubSpeed", "_pti", "_angleOfAttack", "_dynamicLoft",
            "_swingPath", "_faceToPath" };

        /// <summary>
        /// Header groups: their 5 + 7 + 6 names line up one to one with the 18 RowCells, and each
        /// name becomes a header cell's object name and text, so lookups such as "Group0/BACK"
        /// depend on these spellings.
        /// </summary>
        private static readonly string[][] ColumnGroups =
        {
            new[] { "BALL", "LAUNCH", "BACK", "SIDE", "SIDE ANGLE" },
            new[] { "OFFLINE", "CARRY", "ROLL", "TOTAL", "FLIGHT", "DESCENT", "HEIGHT" },
            new[] { "CLUB", "PTI", "AOA", "LOFT", "PATH", "FACE" }
        };

        /// <summary>
        /// Shorthand for EngineHost.Set, which fills a component's field by name.
        /// </summary>
        private static void Set(object target, string field, object value) => EngineHost.Set(target, field, value);

        /// <summary>The range's history button: it slides the panel in and builds it on the session's shots.</summary>
        private static void RangeHistory(Transform canvas)
        {
            // The application data object is spawned before the panel that the history button
            // drives.
            EngineHost.Spawn<ApplicationDataManager>("ApplicationData");
            var history = HistoryPanel(canvas);
            // The button first slides the panel in, then fills it with the session being played.
            Button(canvas, "HistoryButton", "HISTORY", () =>
            {
                history.GetComponent<SlideInAndOutPanel>().Show();
                history.ShowIngameHistory();
            });
        }

        /// <summary>The history panel: header, tab toggle (on: table, off: graph), new session, export and close.</summary>
        private static ShotHistoryView HistoryPanel(Transform canvas)
        {
            // The panel root carries the view, its Animator, PanelClip and the slide-in component;
            // the Animator is then handed to the view's own field.
            var view = EngineHost.Spawn("ShotHistory", canvas, typeof(ShotHistoryView), typeof(Animator), typeof(PanelClip), typeof(SlideInAndOutPanel))
                .GetComponent<ShotHistoryView>();
            Set(view, "_viewAnimator", view.GetComponent<Animator>());
            Button(view, "_newSessionButton", "NEW SESSION", view.OnNewSessionClick);
            Button(view, "_exportButton", "EXPORT", view.OnExportClick);
            Button(view, "Close", "CLOSE", view.OnCloseButtonClick);
            // The tab toggle's label is the Text on the same object; the history example reaches
            // it through the view's _tableTabToggle field.
            var tab = EngineHost.Spawn("_tableTabToggle", view.transform, typeof(Toggle), typeof(Text));
            tab.GetComponent<Text>().text = "TABLE";
            tab.GetComponent<Toggle>().onValueChanged.AddListener(view.OnTableTabToggled);
            // The graph and the export end inactive, so the panel opens on the table.
            HistoryTable(view);
            HistoryGraph(view);
            var export = EngineHost.Spawn("_exportView", view.transform, typeof(ShotsHistoryExportView)).GetComponent<ShotsHistoryExportView>();
            // The slider chooses the export type; the two labels under it are named by their text,
            // PDF and CSV.
            var type = EngineHost.Spawn("_exportTypeToggle", export.transform, typeof(Slider), typeof(EventTrigger));
            type.GetComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry());
            Label(type.transform, "PDF");
            Label(type.transform, "CSV");
            Button(export, "Export", "EXPORT", export.StartExport);
            // Hidden until the export button opens it.
            export.gameObject.SetActive(false);
            return view;
        }

        /// <summary>The table: column headers, the club-data columns toggle, the club block template in the centre, and the
        /// templates of its left (header, shot numbers) and right (delete buttons) columns.</summary>
        private static void HistoryTable(ShotHistoryView view)
        {
            var table = EngineHost.Spawn("_tableView", view.transform, typeof(ShotHistoryTableView), typeof(ShotHistoryLayoutGroupEvents)).GetComponent<ShotHistoryTableView>();
            // The path _headerScroll/Header is where the history example reads the column names.
            var headerArea = EngineHost.Spawn("Header", EngineHost.Spawn("_headerScroll", table.transform, typeof(ScrollRect)).transform, typeof(ShotHistoryHeaderLayoutGroup));
            ((RectTransform)headerArea.transform).sizeDelta = new Vector2(1500f, 60f);
            // Cells makes Group0, Group1 and Group2, one per ColumnGroups entry, each with one
            // cell per name.
            var headerGroups = ColumnGroups.Select((names, i) => Cells(headerArea.transform, "Group" + i, names)).ToArray();
            // Header cells show their own names, so BACK reads "BACK"; this runs before the RPM
            // and DELETE labels are added, and those set their own text.
            foreach (var text in headerArea.GetComponentsInChildren<Text>()) text.text = text.name;
            Set(headerArea.GetComponent<ShotHistoryHeaderLayoutGroup>(), "_headerAreaTransform", headerArea.transform);
            Set(headerArea.GetComponent<ShotHistoryHeaderLayoutGroup>(), "_headerGroups", headerGroups);
            // These lookups rely on the names just given, so renaming a ColumnGroups entry breaks
            // them.
            Set(table, "_backSpinHeader", headerArea.transform.Find("Group0/BACK").GetComponent<Text>());
            Set(table, "_sideSpinHeader", headerArea.transform.Find("Group0/SIDE").GetComponent<Text>());
            // The RPM units label hangs under the SIDE cell.
            Set(table, "_sideSpinHeaderUnits", Label(headerArea.transform.Find("Group0/SIDE"), "RPM"));
            Set(table, "_deleteHeaders", new[] { Label(headerArea.transform, "DELETE").gameObject });
            // The club-data toggle passes its state to ShowExtendedShotHistory on the table's
            // layout events component.
            var extended = EngineHost.Spawn("ClubColumns", table.transform, typeof(Toggle), typeof(Text));
            extended.GetComponent<Text>().text = "CLUB DATA";
            extended.GetComponent<Toggle>().onValueChanged.AddListener(table.GetComponent<ShotHistoryLayoutGroupEvents>().ShowExtendedShotHistory);

            // Left column template: a header with select-all and collapse buttons, a hidden
            // shot-number template and the AVG label.
            var left = EngineHost.Spawn("Item", EngineHost.Spawn("_leftScroll", table.transform, typeof(ScrollRect)).transform, typeof(ShotHistoryLeftScroll));
            var header = EngineHost.Spawn<ShotHistoryHeaderView>("_headerView", left.transform);
            // These buttons get no listener of their own; the header's method is saved as a
            // persistent call, so each copy of the column calls its own header.
            Listener(Button(header, "_selectAllButtonLabel", "", null), header, nameof(ShotHistoryHeaderView.OnSelectAllButtonClick));
            Listener(Button(header, "_collapseButtonLabel", "", null), header, nameof(ShotHistoryHeaderView.OnCollapseButtonClick));
            EngineHost.Spawn<ShotHistoryShotNumber>("_shotNumberPrefab", left.transform).gameObject.SetActive(false);
            // Renamed after creation, so its text stays "AVG" while its name matches _avgItem.
            Label(left.transform, "AVG").name = "_avgItem";
            // Inactive like the other templates; the club view holds it in
            // _shotHistoryLeftRowItem.
            left.SetActive(false);

            // Right column template: only a hidden delete-button template holding a DELETE button
            // without a listener.
            var right = EngineHost.Spawn("Item", EngineHost.Spawn("_rightScroll", table.transform, typeof(ScrollRect)).transform, typeof(ShotHistoryRightScroll));
            var delete = EngineHost.Spawn("_deleteButtonPrefab", right.transform);
            Button(delete.transform, "Delete", "DELETE", null);
            delete.SetActive(false);
            right.SetActive(false);

            // The club block template under _centerScroll ties together the layout group, the
            // average row, a hidden row template and the two column templates.
            var club = EngineHost.Spawn("ClubView", EngineHost.Spawn("_centerScroll", table.transform, typeof(ScrollRect)).transform,
                typeof(ShotHistoryClubView), typeof(ShotHistoryItemLayoutGroup), typeof(LayoutElement));
            var layout = club.GetComponent<ShotHistoryItemLayoutGroup>();
            // The row layout gets the table's events and the same header transform that the header
            // layout group received.
            Set(layout, "_parentGroupEvents", table.GetComponent<ShotHistoryLayoutGroupEvents>());
            Set(layout, "_headerAreaTransform", headerArea.transform);
            // The average row stays active in the template, while the shot row template is hidden.
            Set(layout, "_avgItemGroup", Row(club.transform, "_avgRowView"));
            Row(club.transform, "_shotHistoryRowPrefab").gameObject.SetActive(false);
            Set(club.GetComponent<ShotHistoryClubView>(), "_shotHistoryLeftRowItem", left);
            Set(club.GetComponent<ShotHistoryClubView>(), "_shotHistoryRightRowItem", right);
            Set(club.GetComponent<ShotHistoryClubView>(), "_layoutGroup", layout);
            club.SetActive(false);
            // The table receives the inactive club block as its prefab.
            Set(table, "_shotHistoryClubViewPrefab", club);
        }

        /// <summary>A table row: its cells, and its toggle, which selects the row.</summary>
        private static LayoutElementsGroup Row(Transform parent, string name)
        {
            // A row is a Cells group of the 18 RowCells with a ShotHistoryRowView and a Toggle on
            // the group object itself.
            var row = Cells(parent, name, RowCells, typeof(ShotHistoryRowView), typeof(Toggle));
            Set(row.GetComponent<ShotHistoryRowView>(), "_rowSelectionToggle", row.GetComponent<Toggle>());
            // Saved as a persistent call, so a copied row's toggle reaches that copy's row view.
            Listener(row.gameObject, row.GetComponent<ShotHistoryRowView>(), nameof(ShotHistoryRowView.OnRowSelectToggle));
            return row;
        }

        /// <summary>A group of layout cells, each a child with a text.</summary>
        private static LayoutElementsGroup Cells(Transform parent, string name, string[] cells, params Type[] components)
        {
            // Adds LayoutElementsGroup and LayoutElement to the caller's types, so a row object
            // carries ShotHistoryRowView, Toggle, LayoutElementsGroup and LayoutElement together.
            var group = EngineHost.Spawn(name, parent, components.Append(typeof(LayoutElementsGroup)).Append(typeof(LayoutElement)).ToArray())
                .GetComponent<LayoutElementsGroup>();
            // The group's own LayoutElement is its parent element, and the children follow the
            // order of cells, so header groups and rows share one column order.
            group.ParentElement = group.GetComponent<LayoutElement>();
            // Each cell is a child named by its entry, for example "_carry", with a LayoutElement
            // and an empty Text.
            group.ChildElements = cells.Select(c => EngineHost.Spawn(c, group.transform, typeof(LayoutElement), typeof(Text)).GetComponent<LayoutElement>()).ToArray();
            return group;
        }

        /// <summary>The graph: the selected shots listed per club, a side and a top curve per selected row (700 x 350 areas
        /// for 350 distance units), the dispersion ellipses and their toggle. Hidden until the table tab is turned off.</summary>
        private static void HistoryGraph(ShotHistoryView view)
        {
            var graph = EngineHost.Spawn("_graphView", view.transform, typeof(ShotHistoryGraphView)).GetComponent<ShotHistoryGraphView>();
            // Two objects share the name _selectedShotsView: the outer list with
            // SelectedShotsGraphView and a vertical layout, and inside it the per-club template
            // with SelectedShotsView.
            var selected = EngineHost.Spawn("_selectedShotsView", graph.transform, typeof(SelectedShotsGraphView), typeof(VerticalLayoutGroup));
            var clubShots = EngineHost.Spawn("_selectedShotsView", selected.transform, typeof(SelectedShotsView));
            EngineHost.Spawn<ShotHistoryClubGraphView>("_clubView", clubShots.transform);
            // The shot button template gets a Toggle, its two checkmark images and a saved
            // OnToggled call; then it and the club template are hidden.
            var shot = EngineHost.Spawn("_shotViewPrefab", clubShots.transform, typeof(Toggle), typeof(ShotHistoryShotGraphButton));
            Set(shot.GetComponent<ShotHistoryShotGraphButton>(), "_checkmarkImage", EngineHost.Spawn<Image>("Checkmark", shot.transform));
            Set(shot.GetComponent<ShotHistoryShotGraphButton>(), "_animCheckmarkImage", EngineHost.Spawn<Image>("AnimCheckmark", shot.transform));
            Listener(shot, shot.GetComponent<ShotHistoryShotGraphButton>(), nameof(ShotHistoryShotGraphButton.OnToggled));
            shot.SetActive(false);
            clubShots.SetActive(false);
            // Two curves: _topGraphPrefab draws the front view and _bottomGraphPrefab the top
            // view.
            foreach (var (field, viewType) in new[] { ("_topGraphPrefab", GraphCurve.ViewType.FrontView), ("_bottomGraphPrefab", GraphCurve.ViewType.TopView) })
            {
                // Dropping "Prefab" names the area, for example "_topGraph" for "_topGraphPrefab";
                // each area is 700 x 350 and becomes its curve's _graphTransform.
                var area = EngineHost.Spawn(field.Replace("Prefab", ""), graph.transform);
                ((RectTransform)area.transform).sizeDelta = new Vector2(700f, 350f);
                var curve = EngineHost.Spawn<GraphCurve>(field, area.transform);
                Set(curve, "_graphTransform", area.transform);
                Set(curve, "_axisDirection", CoordinateAxisTextureUGUI.AxisDirection.Horizontal);
                curve._viewType = viewType;
                EngineHost.Spawn<SpriteRenderer>("_endDot", curve.transform);
                // The graph's field receives the curve's GameObject, not the GraphCurve.
                Set(graph, field, curve.gameObject);
            }
            // The ellipse area has the same 700 x 350 size as the curve areas.
            var ellipses = EngineHost.Spawn<EllipseImage>("_ellipseImage", graph.transform);
            ((RectTransform)ellipses.transform).sizeDelta = new Vector2(700f, 350f);
            // The template image is disabled so that it never counts as a drawn ellipse.
            EngineHost.Spawn<Image>("_ellipseImagePrefab", ellipses.transform).enabled = false;
            var dispersion = EngineHost.Spawn("_showDispersionToggle", graph.transform, typeof(Toggle), typeof(Text));
            dispersion.GetComponent<Text>().text = "DISPERSION";
            // isOn is set before the listener is added, so no ellipses are drawn while building.
            dispersion.GetComponent<Toggle>().isOn = true;
            dispersion.GetComponent<Toggle>().onValueChanged.AddListener(_ => graph.DrawDispersionEllipses());
            // Hidden until the table tab is turned off.
            graph.gameObject.SetActive(false);
        }

        /// <summary>The menu's past sessions: practice, challenge and game-improvement tabs, a page of session rows,
        /// page buttons, the detail views and the history panel that a row opens.</summary>
        private static void PastSessions(Transform canvas)
        {
            // The browser gets its own history panel, separate from the range's, and hands it to
            // the view's _shotHistoryView.
            var history = HistoryPanel(canvas);
            var view = EngineHost.Spawn("SessionHistory", canvas, typeof(SessionHistoryView), typeof(ToggleGroup)).GetComponent<SessionHistoryView>();
            Set(view, "_shotHistoryView", history);
            // Session1 and Session2 for a SessionsPerPage of 2; raising the constant adds rows.
            Set(view, "_historyItems", Enumerable.Range(1, SessionsPerPage).Select(i => SessionItem(view.transform, "Session" + i)).ToArray());
            foreach (var (field, label, handler) in new (string, string, UnityAction<bool>)[] { ("_practiceToggle", "PRACTICE", view.OnPracticeTabToggle),
                         ("_challengesToggle", "CHALLENGES", view.OnChallengesTabToggle), ("_gameImprovementToggle", "GAME IMPROVEMENT", view.OnGameImprovementsTabToggle) })
            {
                // The tab's label in the style of its state: "[LABEL]" while chosen.
                var tab = EngineHost.Spawn(field, view.transform, typeof(Toggle), typeof(HistoryToggleControl));
                // For PRACTICE the active text is "[PRACTICE]" and the inactive text "PRACTICE".
                Set(tab.GetComponent<HistoryToggleControl>(), "_activeText", Label(tab.transform, "[" + label + "]"));
                Set(tab.GetComponent<HistoryToggleControl>(), "_notActiveText", Label(tab.transform, label));
                // Only practice starts on; isOn is set before the group and listeners, so no
                // handler runs while building.
                tab.GetComponent<Toggle>().isOn = field == "_practiceToggle";
                // The shared ToggleGroup keeps one tab on at a time.
                tab.GetComponent<Toggle>().group = view.GetComponent<ToggleGroup>();
                tab.GetComponent<Toggle>().onValueChanged.AddListener(handler);
                // A second listener restyles the tab after the view's handler has run.
                tab.GetComponent<Toggle>().onValueChanged.AddListener(_ => tab.GetComponent<HistoryToggleControl>().OnToggled());
                Set(view, field, tab.GetComponent<Toggle>());
            }
            Button(view, "_prevPageButton", "PREVIOUS PAGE", view.OnPrevPageButtonClick);
            Button(view, "_nextPageButton", "NEXT PAGE", view.OnNextPageButtonClick);
            // The loader is not Set; its object name _loader matches the view field that the
            // history example polls.
            var loader = Label(view.transform, "LOADING...");
            loader.name = "_loader";
            loader.gameObject.SetActive(false);
            Set(view, "_paPerformance", PerformanceTable(view.transform, "_paPerformance"));
            EngineHost.Spawn("_saPerformance", view.transform, typeof(SkillAssessmentPerformanceView)).SetActive(false);
            // Resources.Load returns null for a missing path and Instantiate then throws, so both
            // prefab paths must exist under a Resources folder.
            Set(view, "_bmResults", UnityEngine.Object.Instantiate(Resources.Load<BagMappingResultsView>("Prefabs/BagMapping/BagMappingResults"), view.transform));
            Set(view, "_wmResults", UnityEngine.Object.Instantiate(Resources.Load<WedgeMatrixResultsView>("Prefabs/WedgeMatrix/WedgeMatrixResults"), view.transform));
            // The skills assessment view's row template: an empty label renamed _rowTemplate and
            // hidden.
            var saRow = Label(view.transform.Find("_saPerformance"), "");
            saRow.name = "_rowTemplate";
            saRow.gameObject.SetActive(false);
            // The browser opens from this canvas button.
            Button(canvas, "PastSessionsButton", "PAST SESSIONS", view.OnOpenView);
        }

        /// <summary>A session row (a button that opens its shots) with its icon buttons; inactive until a page fills it.</summary>
        private static SessionHistoryItem SessionItem(Transform parent, string name)
        {
            // The whole row is a button that opens its session's shots through
            // OnActivityButtonClick.
            var item = EngineHost.Spawn(name, parent, typeof(SessionHistoryItem), typeof(Button)).GetComponent<SessionHistoryItem>();
            item.GetComponent<Button>().onClick.AddListener(item.OnActivityButtonClick);
            // The practice-area button holds three labels, each kept in an icon field, one per
            // kind of area.
            var practiceArea = Button(item, "PracticeArea", "", item.OnPGButtonClicked);
            foreach (var (icon, label) in new[] { ("_pgIcon", "PRACTICE GREENS"), ("_fairwayIcon", "FAIRWAYS"), ("_paHybridIcon", "GREENS AND FAIRWAYS") })
                Set(item, icon, Label(practiceArea.transform, label).gameObject);
            // A separate label named _pgIsNotAvailable sits beside the area button.
            Label(item.transform, "NO PRACTICE AREA").name = "_pgIsNotAvailable";
            // Each activity gets a button named by its label without spaces, for example
            // "CLOSESTTOPIN" for "CLOSEST TO PIN", with an Image child named after the icon field,
            // and the item's field receives that image.
            foreach (var (icon, label, click) in new (string, string, UnityAction)[] { ("_ctpIcon", "CLOSEST TO PIN", item.OnCTPButtonClicked),
                         ("_ldIcon", "LONG DRIVE", item.OnLDButtonClicked), ("_tpIcon", "TARGET PRACTICE", item.OnTPButtonClicked),
                         ("_saIcon", "SKILLS ASSESSMENT", item.OnSAButtonClicked), ("_bmIcon", "BAG MAPPING", item.OnBMButtonClicked),
                         ("_wmIcon", "WEDGE MATRIX", item.OnWMButtonClicked) })
                Set(item, icon, EngineHost.Spawn<Image>(icon, Button(item, label.Replace(" ", ""), label, click).transform));
            // Inactive until a page fills it.
            item.gameObject.SetActive(false);
            return item;
        }

        /// <summary>The statistics window: practice, challenge and overall toggles (one at a time), weeks (0) or months
        /// (1) on the slider, counts and hours per kind, the graph and its period labels.</summary>
        private static void StatsWindow(Transform canvas)
        {
            // A verbatim string, so each quote is doubled; field values either name child paths
            // such as "Graph" and "Periods/Period" or give a count. "Period" names both the slider
            // and the panel under Periods, and the paths tell them apart.
            var stats = EngineHost.SpawnJson(@"{ ""name"": ""Stats"", ""components"": [ ""UnityEngine.Animator"", ""Example.PanelClip"", ""UnityEngine.UI.ToggleGroup"",
                { ""type"": ""UIStatsManager"", ""fields"": { ""graph"": ""Graph"", ""DateInfoPanels"": [ ""Periods/Period"" ], ""practiceLabel"": { ""count"": 2 },
                  ""challengeLabels"": { ""count"": 2 }, ""overallLabels"": { ""count"": 2 }, ""YAxisLabels"": { ""count"": 6 }, ""practiceToggle"": ""PRACTICE"",
                  ""challengeToggle"": ""CHALLENGES"", ""overallToggle"": ""OVERALL"", ""_sliderStatsView"": ""Period"" } } ],
                ""children"": [ { ""name"": ""Graph"", ""components"": [ ""StatsGraph"", ""UnityEngine.LineRenderer"" ] },
                  { ""name"": ""PRACTICE"", ""components"": [ ""UnityEngine.UI.Toggle"", ""UnityEngine.UI.Text"" ] },
                  { ""name"": ""CHALLENGES"", ""components"": [ ""UnityEngine.UI.Toggle"", ""UnityEngine.UI.Text"" ] },
                  { ""name"": ""OVERALL"", ""components"": [ ""UnityEngine.UI.Toggle"", ""UnityEngine.UI.Text"" ] },
                  { ""name"": ""Period"", ""components"": [ ""UnityEngine.UI.Slider"" ] },
                  { ""name"": ""Periods"", ""children"": [ { ""name"": ""Period"", ""children"": [ { ""name"": ""Label"", ""components"": [ ""UnityEngine.UI.Text"" ] } ] } ] } ] }",
                canvas).GetComponent<UIStatsManager>();
            // The toggles show their object names, so their labels read PRACTICE, CHALLENGES and
            // OVERALL.
            foreach (var toggle in new[] { stats.practiceToggle, stats.challengeToggle, stats.overallToggle })
            {
                toggle.GetComponent<Text>().text = toggle.name;
                // Overall starts on; it is set before the group and the listener, so OpenStats
                // does not run while building.
                toggle.isOn = toggle == stats.overallToggle;
                toggle.group = stats.GetComponent<ToggleGroup>();
                // Switching inside a ToggleGroup changes two toggles and each fires
                // onValueChanged, so one switch runs OpenStats twice.
                toggle.onValueChanged.AddListener(_ => stats.OpenStats());
            }
            // Moving the slider between 0 and 1 redraws too.
            stats._sliderStatsView.onValueChanged.AddListener(_ => stats.OpenStats());
            Button(canvas, "StatsButton", "STATISTICS", () => stats.ShowWindow(true));
            Button(stats, "Close", "CLOSE", () => stats.ShowWindow(false));
        }

        /// <summary>
        /// Makes a Text named by its own text, so the name doubles as its lookup path until a
        /// caller renames it.
        /// </summary>
        private static Text Label(Transform parent, string text)
        {
            var label = EngineHost.Spawn<Text>(text, parent);
            label.text = text;
            return label;
        }

        /// <summary>Saves a listener on the toggle (or else button) of the object, as a scene or prefab does: the target's
        /// method, which every copy of the object calls on its own copy of the target.</summary>
        private static void Listener(GameObject go, Component target, string method)
        {
            // Uses the Toggle's onValueChanged if the object has one, else the Button's onClick;
            // an object with neither fails here.
            var toggle = go.GetComponent<Toggle>();
            UnityEventBase saved = toggle != null ? toggle.onValueChanged : go.GetComponent<Button>().onClick;
            // Adds the call straight to the event's m_Calls list, naming the target's GameObject
            // and the method as "TypeName.Method", for example
            // "ShotHistoryRowView.OnRowSelectToggle".
            EngineHost.Get<List<PersistentCall>>(saved, "m_Calls").Add(new PersistentCall { target = target.gameObject, method = target.GetType().Name + "." + method });
        }
    }
}
