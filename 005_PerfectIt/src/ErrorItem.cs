using System;

namespace PerfectIt
{
    /// <summary>
    /// One entry of the task pane's lists: its text in three parts (plain, bold, plain), its light,
    /// its kind, whether it shows a fix button, and an optional click action that takes precedence
    /// over the fix logic.
    /// </summary>
    public class ErrorItem
    {
        public ErrorItem(string showText, TrafficLight light, string boldText, string endText, ErrorType errorType, bool showButton, EventHandler onClick)
        {
            ShowText = showText;
            Light = light;
            BoldText = boldText;
            EndText = endText;
            ErrorType = errorType;
            ShowButton = showButton;
            OnClick = onClick;
        }

        /// <summary>Gets or sets the leading plain text.</summary>
        public string ShowText { get; set; }

        /// <summary>Gets or sets the text shown in bold after <see cref="ShowText"/>.</summary>
        public string BoldText { get; set; }

        /// <summary>Gets or sets the plain text after <see cref="BoldText"/>.</summary>
        public string EndText { get; set; }

        /// <summary>Gets or sets the light.</summary>
        public TrafficLight Light { get; set; }

        /// <summary>Gets or sets the kind of entry.</summary>
        public ErrorType ErrorType { get; set; }

        /// <summary>Gets or sets whether the entry shows a fix button.</summary>
        public bool ShowButton { get; set; }

        /// <summary>Gets or sets the click action, or null.</summary>
        public EventHandler OnClick { get; set; }

        /// <summary>
        /// The whole text as one line, e.g. for accessibility.
        /// </summary>
        public override string ToString() => (ShowText ?? string.Empty) + (BoldText ?? string.Empty) + (EndText ?? string.Empty);
    }
}
