/*
 * Runs a check from the Word task pane and then rebuilds the pane's match view.
 * PopulateViewFromDocument reads the FixContainer radio buttons and the task-list checkboxes to
 * pick one of four match lists. It makes that list visible and selects its first entry when
 * nothing is selected. It then moves the document selection, shows at most one bonus checkbox and
 * settles the tooltip. The result is written back into issueInfo and passed to CheckDetailsHolder.
 * RunCheck and OnApplyLicense are async void event-style entry points that hand their task to
 * wrapper helpers.
 */
using System;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;
using AddinExpress.WD;
using TorvoTor.PerfectIt.Core.Checks.Configuration;

namespace PerfectIt
{
	/// <summary>
	/// This is the UI for the PerfectIt add-in.
	/// </summary>
	public partial class PerfectItTaskPane : ADXWordTaskPane, ITaskPaneHost
	{
		/// <summary>
		/// Being async void, callers cannot await this; the check task runs inside
		/// InvokeSafelyAsync.
		/// </summary>
		private async void RunCheck()
		{
			await this.InvokeSafelyAsync(() => this.RunCheckTaskAsync());
		}

		private async Task PopulateViewFromDocument()
		{
			// Stays true for the preferred (main) side and for the case where no branch applies;
			// only the two reverse branches set it false, which switches the checkbox handling
			// below to the alternative side.
			bool showBonus = true;

			if (this.FixContainer.PreferredRadioButton.Checked && !this.EnsureTaskListContainerPane().PreferredCheckBox.Checked)
			{
				this.MainMatchListboxVisible();

				// The first entry is chosen only when the list has items and none is selected;
				// otherwise, including an empty list, SelectMainLocationAsync is awaited instead.
				if (!this.EnsureTaskListContainerPane().MainMatchesFixesListBox.IsEmpty() && this.EnsureTaskListContainerPane().MainMatchesFixesListBox.SelectedIndex == -1)
				{
					this.EnsureTaskListContainerPane().MainMatchesFixesListBox.SelectedIndex = 0;
				}
				else
				{
					await this.SelectMainLocationAsync();
				}
			}
			else
			{
				if (this.FixContainer.PreferredRadioButton.Checked && this.EnsureTaskListContainerPane().PreferredCheckBox.Checked)
				{
					this.ExtraMainMatchListboxVisible();
					if (!this.EnsureTaskListContainerPane().ExtraMainMatchListbox.IsEmpty() && this.EnsureTaskListContainerPane().ExtraMainMatchListbox.SelectedIndex == -1)
					{
						this.EnsureTaskListContainerPane().ExtraMainMatchListbox.SelectedIndex = 0;
					}
					this.SelectExtraMainMatch();
				}
				else
				{
					if (this.FixContainer.AlternativeRadioButton.Checked && !this.EnsureTaskListContainerPane().AlternativeCheckBox.Checked)
					{
						/// We perform the lookup using a reverse list
						/// 
						if (this.Model.CurrentCheck != CheckTypes.AbbrevWithTwoDefinitions || (this.Model.CurrentCheck == CheckTypes.AbbrevWithTwoDefinitions && !this.EnsureTaskListContainerPane().PreferredCheckBox.Checked))
						{
							this.ReverseMatchListboxVisible();
							showBonus = false;

							if (!this.EnsureTaskListContainerPane().ReverseMatchesFixesListBox.IsEmpty() && this.EnsureTaskListContainerPane().ReverseMatchesFixesListBox.SelectedIndex == -1)
							{
								this.EnsureTaskListContainerPane().ReverseMatchesFixesListBox.SelectedIndex = 0;
							}

							await this.SelectReverseLocationAsync();
						}
					}
					else
					{
						/// We need to deal with "From combobox" here
						/// 
						if (this.FixContainer.AlternativeRadioButton.Checked && this.EnsureTaskListContainerPane().AlternativeCheckBox.Checked)
						{
							this.ExtraReverseMatchListboxVisible();
							showBonus = false;

							if (!this.EnsureTaskListContainerPane().ReverseExtraListbox.IsEmpty() && this.EnsureTaskListContainerPane().ReverseExtraListbox.SelectedIndex == -1)
							{
								this.EnsureTaskListContainerPane().ReverseExtraListbox.SelectedIndex = 0;
							}
							this.SelectExtraReverseRange();
						}
					}
				}
			}

			// Starts from the existing tooltip so it survives unless a branch below replaces or
			// clears it.
			Option<string> tooltip = this.issueInfo.TooltipText;

			if (showBonus)
			{
				this.EnsureTaskListContainerPane().PreferredCheckBox.BringToFront();
				// For example, with three extra main matches, the tooltip becomes the bonus
				// description, PreferredCheckBox shows and AlternativeCheckBox hides.
				if (this.EnsureTaskListContainerPane().ExtraMainMatchListbox.Items.Count > 0)
				{
					tooltip = this.Model.CurrentCheck.DescriptionForBonusLocations();

					this.EnsureTaskListContainerPane().PreferredCheckBox.Show();
					this.EnsureTaskListContainerPane().AlternativeCheckBox.Hide();
				}
				else
				{
					// Clears the tooltip only if it is the bonus description left from an earlier
					// pass; any other tooltip is kept.
					if (tooltip == this.Model.CurrentCheck.DescriptionForBonusLocations())
						tooltip = None;
					this.EnsureTaskListContainerPane().PreferredCheckBox.Hide();
					this.EnsureTaskListContainerPane().AlternativeCheckBox.Hide();
				}
			}
			else
			{
				this.EnsureTaskListContainerPane().AlternativeCheckBox.BringToFront();
				this.EnsureTaskListContainerPane().PreferredCheckBox.BringToFront();
				if (this.EnsureTaskListContainerPane().ReverseExtraListbox.Items.Count > 0)
				{
					tooltip = this.Model.CurrentCheck.DescriptionForBonusLocations();

					this.EnsureTaskListContainerPane().AlternativeCheckBox.Show();
					this.EnsureTaskListContainerPane().PreferredCheckBox.Hide();
				}
				else
				{
					if (tooltip == this.Model.CurrentCheck.DescriptionForBonusLocations())
						tooltip = None; // There's no items in the listboxes at all to see
					this.EnsureTaskListContainerPane().AlternativeCheckBox.Hide();
					this.EnsureTaskListContainerPane().PreferredCheckBox.Hide();
				}
			}

			// Passes the settled tooltip and null for the other four arguments before the details
			// panel is refreshed.
			this.issueInfo = this.issueInfo.With(null, null, tooltip, null, null);
			this.CheckDetailsHolder.PopulateControls(this.issueInfo);
		}

		private async void OnApplyLicense(object sender, EventArgs e)
		{
			// The second argument is an empty action, so this path adds no extra handling of its
			// own.
			await this.InvokeWithHandlerAsync(() => this.ApplyLicenseAsync(), () => { });
		}
	}
}
