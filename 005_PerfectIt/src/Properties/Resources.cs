namespace PerfectIt.Properties
{
    /// <summary>
    /// The add-in's named strings. Names that say what they are hold that text in plain words; the
    /// opaque LANGnn names hold a neutral placeholder built from the name.
    /// </summary>
    public static class Resources
    {
        /// <summary>Marker appended to a modified document's title, with a leading space.</summary>
        public static string _MODIFIED => " MODIFIED";

        /// <summary>Marker appended to a title while testing, with a leading space.</summary>
        public static string _TESTING => " TESTING";

        /// <summary>Marker for a modified document.</summary>
        public static string MODIFIED => "MODIFIED";

        /// <summary>Marker for a modified document, with a trailing space.</summary>
        public static string MODIFIED_ => "MODIFIED ";

        /// <summary>Marker used while testing.</summary>
        public static string TESTING => "TESTING";

        /// <summary>Marker used while testing, with a trailing space.</summary>
        public static string TESTING_ => "TESTING ";

        /// <summary>Warning logged when gathered data does not line up; {0} is the alignment.</summary>
        public static string AlignmentIssue => "Alignment issue: {0}";

        /// <summary>Asked before checking a large document.</summary>
        public static string BigDocMessage => "Checking it may take a long time. Do you want to continue?";

        /// <summary>Text: There are protection settings on the document, which prevent PerfectIt from working. Please remove these from Protect Document.</summary>
        public static string Changes_There_are_protection_settings_on_the_document__which_prevent_PerfectIt_from_working__Please_remove_these_from_Protect_document => "There are protection settings on the document, which prevent PerfectIt from working. Please remove these from Protect Document.";

        /// <summary>Text: Word: PerfectIt can only check text and tables in the body of the document.</summary>
        public static string Changes_Word__PerfectIt_can_only_check_text_and_tables_in_the_body_of_the_document => "Word: PerfectIt can only check text and tables in the body of the document.";

        /// <summary>Text: Checking document...</summary>
        public static string CHECKING_DOCUMENT => "Checking document...";

        /// <summary>Text: Couldn't parse the result of the check.</summary>
        public static string CheckRunnerService_CouldntParseResult => "Couldn't parse the result of the check.";

        /// <summary>Text: There was an error checking the document.</summary>
        public static string CheckRunnerService_ErrorCheckingDoc => "There was an error checking the document.";

        /// <summary>Text: Fix with the alternative</summary>
        public static string FixAlternativeRadioButtonText => "Fix with the alternative";

        /// <summary>Text: Fix with the original</summary>
        public static string FixOriginalRadioButtonText => "Fix with the original";

        /// <summary>Text: Give this suggestion serious consideration</summary>
        public static string GIVE_THIS_SUGGESTION_SERIOUS_CONSIDERATION => "Give this suggestion serious consideration";

        /// <summary>Text: There was an error checking the document.</summary>
        public static string MessageBoxText_ErrorCheckingDocument => "There was an error checking the document.";

        /// <summary>Text: The selected style is locked by your licence.</summary>
        public static string MessageBoxText_StyleLocked => "The selected style is locked by your licence.";

        /// <summary>Text: Click Cancel to come back without making any corrections, or Help for help.</summary>
        public static string Program__Click_Cancel_to_come_back_without_making_any_corrections_or_Help_for_help => " Click Cancel to come back without making any corrections, or Help for help.";

        /// <summary>Text: (no logging detail written to log)</summary>
        public static string Program__no_logging_detail_written_to_log => " (no logging detail written to log)";

        /// <summary>Text: PerfectIt will create a lot of content.</summary>
        public static string Program__PerfectIt_will_create_a_lot_of_content => " PerfectIt will create a lot of content.";

        /// <summary>Text: Add-in version:</summary>
        public static string Program_Add_In_Version => "Add-in version: ";

        /// <summary>Text: Add-ins:</summary>
        public static string Program_Add_Ins => "Add-ins:";

        /// <summary>Text: All selected checks have now been run. You can now close the window.</summary>
        public static string Program_All_selected_checks_have_now_been_run_You_can_now_close_the_window => "All selected checks have now been run. You can now close the window.";

        /// <summary>Text: Although Word can handle this amount, PerfectIt is unlikely to work correctly. We recommend quitting and splitting the document up into sections and trying the separate sections.</summary>
        public static string Program_Although_Word_can_handle_this_amount_PerfectIt_is_unlikely_to_work_correctly_We_recommend_quitting_and_splitting_the_document_up_into_sections_and_trying_the_separate_sections => "Although Word can handle this amount, PerfectIt is unlikely to work correctly. We recommend quitting and splitting the document up into sections and trying the separate sections.";

        /// <summary>Text: -&gt;</summary>
        public static string Program_Arrow => "->";

        /// <summary>Text: Current user language:</summary>
        public static string Program_Current_User_Language__ => "Current user language: ";

        /// <summary>Text: Do you want to continue?</summary>
        public static string Program_Do_you_want_to_continue_ => "Do you want to continue?";

        /// <summary>Text: Error information:</summary>
        public static string Program_Error_information => "Error information: ";

        /// <summary>Text: Feature name:</summary>
        public static string Program_Feature_Name => "Feature name: ";

        /// <summary>Text: MS Word:</summary>
        public static string Program_MS_Word => "MS Word: ";

        /// <summary>Text: </summary>
        public static string Program_NewLine => "\r\n";

        /// <summary>Text: \u2192</summary>
        public static string Program_NewRightArrowLine => "\r\n\u2192";

        /// <summary>Text: </summary>
        public static string Program_NewTabLine => "\r\n\t";

        /// <summary>Text: No changes to report based on the current settings.</summary>
        public static string Program_No_changes_to_report_based_on_the_current_settings => "No changes to report based on the current settings.";

        /// <summary>{0} is the version, {1} a line break.</summary>
        public static string Program_Operating_System => "Operating system: {0}{1}";

        /// <summary>Text: OS version not determined</summary>
        public static string Program_OS_version_not_determined => "OS version not determined";

        /// <summary>Text: PerfectIt has highlighted the places in the document that are different.</summary>
        public static string Program_PerfectIt_has_highlighted_the_places_in_the_document_that_are_different_ => "PerfectIt has highlighted the places in the document that are different.";

        /// <summary>Text: PerfectIt will continue, as it is unlikely to be impacting your documents.</summary>
        public static string Program_PerfectIt_will_continue_as_it_is_unlikely_to_be_impacting_your_documents_ => "PerfectIt will continue, as it is unlikely to be impacting your documents.";

        /// <summary>Text: PerfectIt will now stop. Please quit and try again.</summary>
        public static string Program_PerfectIt_will_now_stop_Please_quit_and_try_again_ => "PerfectIt will now stop. Please quit and try again.";

        /// <summary>Text: Process resulted in an error</summary>
        public static string Program_Process_resulted_in_an_error => "Process resulted in an error";

        /// <summary>Text: Process was not executed as expected</summary>
        public static string Program_Process_was_no_executed_as_expected => "Process was not executed as expected";

        /// <summary>Text: \u2192</summary>
        public static string Program_RightArrow => "\u2192";

        /// <summary>Text: Stack Trace:</summary>
        public static string Program_Stack_Trace_ => "Stack Trace:";

        /// <summary>Text: </summary>
        public static string Program_Tab => "\t";

        /// <summary>Text: The document can have a maximum of 4000 changes. Although Word can handle this amount, this will exceed Word's maximum undo setting of 4000. This means running Undo on the corrections PerfectIt makes will not be possible.</summary>
        public static string Program_The_document_can_have_a_maximum_of_4000_changes_Although_Word_can_handle_this_amount_this_will_exceed_Wordss_maximum_undo_setting_of_4000_This_means_running_Undo_on_the_corrections_PerfectIt_makes_will_not_be_possible => "The document can have a maximum of 4000 changes. Although Word can handle this amount, this will exceed Word's maximum undo setting of 4000. This means running Undo on the corrections PerfectIt makes will not be possible.";

        /// <summary>Text: There are changes to view in the document.</summary>
        public static string Program_There_are_changes_to_view_in_the_document_ => "There are changes to view in the document.";

        /// <summary>Text: There is no document open. Please open a document first.</summary>
        public static string Program_There_is_no_document_open__Please_open_a_document_first => "There is no document open. Please open a document first.";

        /// <summary>Text: This document appears to require in excess of 5000 changes.</summary>
        public static string Program_This_document_appears_to_require_in_excess_of_5000__changes_ => "This document appears to require in excess of 5000 changes.";

        /// <summary>Text: This document requires in excess of 5000 changes. Although Word can handle this amount, PerfectIt is unlikely to work. We recommend cancelling this run and splitting the document up into sections and trying again.</summary>
        public static string Program_This_document_requires_in_excess_of_5000__changes__Although_Word_can_handle_this_amount_PerfectIt_is_unlikely_to_work_We_recommend_cancelling_this_run_and_splitting_the_document_up_into_sections_and_trying_again_ => "This document requires in excess of 5000 changes. Although Word can handle this amount, PerfectIt is unlikely to work. We recommend cancelling this run and splitting the document up into sections and trying again.";

        /// <summary>Text: This document will require in excess of 4000 changes. Although Word can handle this amount, this will exceed Word's default undo setting. This means running Undo on the corrections PerfectIt makes will not be possible.</summary>
        public static string Program_This_document_will_require_in_excess_of_4000__changes__Although_Word_can_handle_this_amount_this_will_exceed_Wordss_default_undo_setting_This_means_running_Undo_on_the_corrections_PerfectIt_makes_will_not_be_possible => "This document will require in excess of 4000 changes. Although Word can handle this amount, this will exceed Word's default undo setting. This means running Undo on the corrections PerfectIt makes will not be possible.";

        /// <summary>Text: This may take a few seconds, depending on the size of the document.</summary>
        public static string Program_This_may_take_a_few_seconds_depending_on_the_size_of_the_document => "This may take a few seconds, depending on the size of the document.";

        /// <summary>Text: We recommend passing through the document in several sittings to review corrections.</summary>
        public static string Program_We_recommend_passing_through_the_document_in_several_sitting_to_review_corrections => "We recommend passing through the document in several sittings to review corrections.";

        /// <summary>Text: Word document:</summary>
        public static string Program_Word_Document__ => "Word document: ";

        /// <summary>Text: Word version could not be obtained</summary>
        public static string Program_Word_Version_could_not_obtained => "Word version could not be obtained";

        /// <summary>Text: with the suggestion</summary>
        public static string WithSuggestion => " with the suggestion ";

        /// <summary>Text: You don't have to consider this suggestion</summary>
        public static string YOU_DONT_HAVE_TO_CONSIDER_THIS_SUGGESTION => "You don't have to consider this suggestion";

        /// <summary>Text: You may wish to consider this suggestion</summary>
        public static string YOU_MAY_WISH_TO_CONSIDER_THIS_SUGGESTION => "You may wish to consider this suggestion";

        /// <summary>Text: You have registered built-in terms for checking with a single 'always prefer' choice in</summary>
        public static string YouHaveRegisteredBuiltinTermsForCheckingWithASingleAlwaysPreferChoiceRegistered => "You have registered built-in terms for checking with a single 'always prefer' choice in ";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG09 => "[LANG09]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG11 => "[LANG11]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG15 => "[LANG15]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG26 => "[LANG26]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG36 => "[LANG36]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG39 => "[LANG39]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG67 => "[LANG67]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG129 => "[LANG129]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG143 => "[LANG143]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG227 => "[LANG227]";

        /// <summary>Opaque string; placeholder built from the name.</summary>
        public static string LANG364 => "[LANG364]";
    }
}
