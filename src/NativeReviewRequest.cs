/// <summary>
/// Calling RequestReview has no effect, since its body is empty.
/// </summary>
public class NativeReviewRequest
{
    public static void RequestReview()
    {
    }
}
