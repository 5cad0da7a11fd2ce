/*
 * Handles the Word task pane's events: Word selection changes, clicks on listed errors, the rerun,
 * reload, export and initialise actions, and adding found text to a user-defined never-find list.
 * A clicked error goes to its own handler, to fix or undo, or to a message box. The two
 * add-to-list handlers store the resulting style in lastCustomStyleResult and a deferred
 * confirmation in OnChangesToRepairWindowComplete before calling CompleteCustomStyleChange, which
 * reads both. The three click handlers are async void and pass their work to ExecuteSafelyAsync or
 * InvokeWithHandlerAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoTor.Controls.Helpers;
using TorvoTor.DataTypes;
using TorvoTor.PerfectIt.DataTypes.Styles;
using TorvoTor.PerfectIt.StyleSheetEditor.DataTypes;
using TorvoTor.PerfectIt.StyleSheetEditor.Services;
using LanguageExt;
using PerfectIt.DataTypes;
using PerfectIt.ExceptionHandling;
using TracerAttributes;

namespace PerfectIt
{
    [TraceOn(TraceTarget.Private)]
    public partial class PerfectItTaskPane : AddinExpress.WD.ADXWordTaskPane, ITaskPaneHost
	{
        private async Task TaskPaneWordSelectionChanged()
		{
			// Selection changes only matter while the reverse list box is the top list; otherwise
			// nothing happens.
			if (this.EnsureTaskListContainerPane().IsItTopListbox(this.EnsureTaskListContainerPane().ReverseListBox))
			{
				this.activeListIndex = 4;
				await this.SelectReverseLocationAsync();
			}
		}

        private void OnErrorSelected(object sender, ErrorSelectedEventArgs e)
        {
            var errorItem = e.GetErrorItem();
            // An item's own OnClick delegate takes precedence over its type and traffic light.
            if (errorItem.OnClick != null)
            {
                errorItem.OnClick(sender, e);
            }
            else if (errorItem.ErrorType == ErrorType.Fixable && errorItem.Light == TrafficLight.Amber)
            {
                // The returned task is not awaited, so this handler returns before the fix or undo
                // completes.
                this.HandleFixButtonActionAsync(FixButtonAction.Fix, e);
            }
            else if (errorItem.ErrorType == ErrorType.Fixable && errorItem.Light == TrafficLight.Green)
            {
                this.HandleFixButtonActionAsync(FixButtonAction.Undo, e);
            }
            else
            {
                // Reached for any item that is not fixable, or is fixable with a light other than
                // amber or green.
                DialogHelper.ShowBox(
                    this,
                    StringResources.GetString(564439205),
                    string.Empty,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None);
            }
        }

		private async Task RerunCurrentCheckAsync()
		{
			this.UpdateFixAllButtons(this.Model.CurrentCheck);

            // Ensure that we do not carry through any settings 
            switch(this.Model.CurrentCheck.Id)
            {
                // Only these check ids reset the acronym list and replace the definitions with a
                // fresh 1x1 array; other ids keep their acronym data.
                case 23:
                case 25:
                case 27:
                case 29:
                case 31:
                {
                    this.Model.CommonCheckData.ListOfAllAcronyms = string.Empty;
                    this.Model.CommonCheckData.arrAcronymDefinitions = new string[1, 1];
                    break;
                }
            }

			// The screen position and the 59 pass flags are reset before processing, so the rerun
			// starts with every flag false.
			this.Model.PointInFunctionOnScreen = -1;
			this.Model.CommonCheckData.arrTestsPassed = new bool[59];
            await this.ProcessChecksAsync();
		}

        private async void TaskPaneLoaded(object sender, EventArgs e)
        {
            await this.StartCheckAsync();
        }

		private async Task ShowFirstGroupAndEndWaitAsync()
		{
			// The next group is shown before the wait form is reset and hidden, the pane
			// re-enabled and screen updating restored.
			await this.ShowNextGroupAsync();
			this.waitForm.ResetProgress();
			this.Enabled = true;
			this.waitForm.AddInstruction(StringResources.GetString(564419369), string.Empty);
			this.waitForm.Hide();
			this.wordApplication.ScreenUpdating = true;
		}

		/// <summary>
		/// Click the add choice to user defined list button
		/// </summary>
		private void OnAddToUserDefinedList(object sender, EventArgs e)
		{
			var serviceProvider = IoC.ServiceProvider;
			var menuService = serviceProvider.GetRequiredService<CustomizationMenuService>();
			// AddNeverFindChoice returns an Either: Right receives the changed style result, Left
			// a failure that is shown in a dialog.
			menuService.AddNeverFindChoice(this.Model.CurrentCheck.Id, SearchTerm.New(this.GetStatusText()))
				.Match(
					Right: x =>
					{
						this.lastCustomStyleResult = x;
						// The confirmation is assigned before CompleteCustomStyleChange, which
						// invokes it.
						this.OnChangesToRepairWindowComplete = () =>
						{
							DialogHelper.ShowBox(
								this,
								StringResources.GetString(564438463) + this.GetStatusText() + StringResources.GetString(564438438),
								string.Empty,
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
						};
						this.CompleteCustomStyleChange();
					},
					Left: failure => this.ShowFailureDialog(failure));
		}
		
		/// <summary>
		/// Add both the found and the alternative text to the user defined list
		/// </summary>
		private void OnNeverFindEitherClicked(object sender, EventArgs e)
		{
			var serviceProvider = IoC.ServiceProvider;
			var menuService = serviceProvider.GetRequiredService<CustomizationMenuService>();
			menuService.AddNeverFindChoice(this.Model.CurrentCheck.Id, SearchTerm.New(this.GetStatusText()))
				.Match(
					Right: x =>
					{
						this.lastCustomStyleResult = x;
						// The style returned by the first add is set on the service before the
						// second add is made.
						menuService.SetStyle(x.GetStyle().Id);
						menuService.AddNeverFindChoice(this.Model.CurrentCheck.Id, SearchTerm.New(this.GetDebugText()))
							.Match(
								Right: y =>
								{
									this.OnChangesToRepairWindowComplete = () =>
									{
										DialogHelper.ShowBox(this,
											StringResources.GetString(564439643) + this.GetDebugText() + StringResources.GetString(564439621) + this.GetStatusText() + StringResources.GetString(564439603),
											string.Empty,
											MessageBoxButtons.OK,
											MessageBoxIcon.Information);
									};
									this.CompleteCustomStyleChange();
								},
								Left: failure => this.ShowFailureDialog(failure));
					},
					Left: failure => this.ShowFailureDialog(failure));
        }

        /// <summary>
        /// Once a user-defined entry is in the style: the style it went into becomes current (the
        /// pane and its lists follow), then the deferred confirmation is shown.
        /// </summary>
        private void CompleteCustomStyleChange()
        {
            // Uses the result stored by the caller; the confirmation delegate is not cleared after
            // it runs, so it stays assigned.
            this.ShowStyleReturnBalloon(this.lastCustomStyleResult);
            this.UpdateStyleOnUiThread(this.lastCustomStyleResult.GetStyle().Id);
            this.OnChangesToRepairWindowComplete?.Invoke();
        }

        private async void OnExportReportClick(object sender, EventArgs e)
        {
            await this.ExecuteSafelyAsync(this.ExportReportAsync);
        }

        private async void OnInitialiseClick(object sender, EventArgs e)
        {
            await this.InvokeWithHandlerAsync(this.ShowChosenFixListAsync, () => { });
        }

		private async Task StopCyclingTestsAsync()
		{
			// When the pane is hidden, cycleAllTests is left unchanged and nothing is reloaded.
			if (this.Visible)
			{
				this.Model.cycleAllTests = false;
				await this.LoadAsync();
			}
		}

        private async void OnReloadChecksClick(object sender, EventArgs e)
        {
            await this.ExecuteSafelyAsync(this.StopCyclingTestsAsync);
        }

		private async Task<Either<Failure, Unit>> ExecuteSafelyAsync(Func<Task> action)
		{
		    // Runs the action through the UI dispatcher with HandleDispatchException as handler;
		    // callers here ignore the returned Either.
		    return await ExceptionHelpers.TryDispatcherInvoke(this.HandleDispatchException, this.uiDispatcher, action);
		}
	}
}
