using LanguageExt;

/// <summary>
/// What the regression harness found for one document and one edit: the checks whose results
/// changed and the errors met.
/// </summary>
public sealed class FileCheckResult
{
    public FileCheckResult(string fileName, string test, Lst<string> failedChecks, Lst<string> errors)
    {
        this.fileName = fileName;
        this.test = test;
        FailedChecks = failedChecks;
        Errors = errors;
    }

    public string fileName { get; }

    public string test { get; }

    public Lst<string> FailedChecks { get; }

    public Lst<string> Errors { get; }

    /// <summary>Whether every check gave the expected results without error.</summary>
    public bool Passed => FailedChecks.IsEmpty && Errors.IsEmpty;

    public FileCheckResult WithFailedCheck(string check) => new FileCheckResult(fileName, test, FailedChecks.Add(check), Errors);

    public FileCheckResult WithError(string error) => new FileCheckResult(fileName, test, FailedChecks, Errors.Add(error));

    public override string ToString() => $"{fileName} {test}: " + (Passed ? "passed" : string.Join(", ", FailedChecks.Concat(Errors)));
}
