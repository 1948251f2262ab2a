// Stand-in for Unity.Jobs (Unity engine): IJob — a job with one Execute.
namespace Unity.Jobs
{
    public partial interface IJob
    {
        void Execute();
    }
}
