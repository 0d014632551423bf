/*
 * Immutable outcome of an authorization check, built only through the static factories because
 * both constructors are private. Success carries an empty failed-requirement array and no message.
 * Failed carries either the unmet requirements with an optional message, or just a message with an
 * empty array.
 */
using System;

namespace Humbaba.Authorization;

public class HumbabaAuthorizationResult
{
    public string? ErrorMessage { get; }
    public IHumbabaAuthorize[] FailedRequirements { get; }

    public bool Succeeded { get; }

    private HumbabaAuthorizationResult(bool success, IHumbabaAuthorize[] requirements, string? errorMessage = null)
    {
        FailedRequirements = requirements;
        Succeeded = success;
        ErrorMessage = errorMessage;
    }

    /// <summary>
    /// ErrorMessage stays null on this path.
    /// </summary>
    private HumbabaAuthorizationResult(bool success)
    {
        FailedRequirements = Array.Empty<IHumbabaAuthorize>();
        Succeeded = success;
    }

    public static HumbabaAuthorizationResult Failed(IHumbabaAuthorize[] requirements, string? errorMessage = null)
    {
        return new HumbabaAuthorizationResult(false, requirements, errorMessage);
    }

    public static HumbabaAuthorizationResult Failed(string errorMessage)
    {
        return new HumbabaAuthorizationResult(false, Array.Empty<IHumbabaAuthorize>(), errorMessage);
    }

    public static HumbabaAuthorizationResult Success()
    {
        return new HumbabaAuthorizationResult(true);
    }
}
