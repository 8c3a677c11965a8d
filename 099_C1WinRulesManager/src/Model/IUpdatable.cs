/*
 * Declares a begin/end pair that brackets a batch of changes.
 */
namespace C1.Win.RulesManager.Model
{
    internal interface IUpdatable
    {
        void BeginUpdate();
        void EndUpdate();
    }
}
