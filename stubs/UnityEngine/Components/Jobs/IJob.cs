// Stand-in for Unity.Jobs (Unity engine): IJob.
namespace Unity.Jobs
{
    public partial interface IJob
    {
        void Execute();
    }
}
