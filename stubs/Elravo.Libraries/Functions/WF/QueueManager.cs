// Stand-in for the maker's workflow engine (Elravo.Functions.WF): a queue that runs the queued
// workflows one after another, each job through the executor its job ID names (the executor's type
// name), and reports the workflow's states and each job's progress to the callbacks it was given.
// The same state or job state is spelled differently across the program; such spellings share one
// value here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Error;
using Elravo.Functions.WF.Job;
using Elravo.Libraries.Common.Email;

namespace Elravo.Functions.WF
{
    /// <summary>Where a queued workflow is.</summary>
    public enum WorkflowState
    {
        Waiting,
        Starting,
        Started = Starting,
        Completed,
        Finished = Completed,
        DataTransferCompleted = Completed,
        Error,
        Failed = Error,
        Abnormal = Error,
        Cancelled,
        Canceled = Cancelled,
        Cancel = Cancelled,
    }

    /// <summary>Where a job of the running workflow is.</summary>
    public enum JobState
    {
        NotStarted,
        Waiting = NotStarted,
        Started,
        InProgress,
        Completed,
        Complete = Completed,
        Failed,
        Error = Failed,
        Cancelled,
        Canceled = Cancelled,
        Cancel = Cancelled,
    }

    /// <summary>The part of the workflow a job's progress comes from; the stand-in runs each job in one stage.</summary>
    public enum WorkflowStage
    {
        Main,
        Customize = Main,
        Device = Main,
    }

    public class WorkflowStateResult
    {
        public string RegisterID { get; set; }

        public WorkflowState State { get; set; }
    }

    /// <summary>How many pages a job has handled so far.</summary>
    public class JobProgress
    {
        public int TotalNum { get; set; }
    }

    /// <summary>What a job produced (the files of its pages) or why it failed.</summary>
    public class JobResult
    {
        public string[] ImagePathArray { get; set; }

        public ElravoErrorInfo ElravoErrorInfo { get; set; }
    }

    public class WorkflowProgress
    {
        public JobKind JobKind { get; set; }

        public WorkflowStage Stage { get; set; }

        public JobState JobState { get; set; }

        public JobEvent JobEvent { get; set; } = new JobEvent();

        public JobProgress JobProgress { get; set; }

        public JobResult JobResult { get; set; }
    }

    /// <summary>The user a workflow runs for, where a service asks for one.</summary>
    public class UserAuthenticationInfo
    {
    }

    /// <summary>A queued workflow.</summary>
    public class QueuedItemStatus
    {
        public string RegisterID { get; set; }

        public WorkflowState State { get; set; }
    }

    /// <summary>Asks the user while a scan job waits (next page, error); the program registers it.</summary>
    public interface IScanJobOperationWaiting
    {
        bool Wait(int page);

        bool ShowError(ElravoCoreErrorCode elravoCoreErrorCode, Common.Descriptor.Device.DeviceInfoCapability deviceInfo);
    }

    /// <summary>Thrown by an executor when its job cannot be done.</summary>
    public class JobFailedException : Exception
    {
        public JobFailedException(ElravoCoreErrorCode errorCode) : base(errorCode.ToString())
        {
            ErrorCode = errorCode;
        }

        public ElravoCoreErrorCode ErrorCode { get; }
    }

    /// <summary>The queue of workflows (one for the process; disposing an instance keeps the queue).</summary>
    public class QueueManager : IDisposable
    {
        private static readonly QueueManager instance = new QueueManager();
        private readonly object sync = new object();
        private readonly List<QueuedItem> items = new List<QueuedItem>();
        private bool running;

        public static QueueManager GetInstance() => instance;

        /// <summary>Queues the workflow and returns the ID it is registered under.</summary>
        public string Enqueue(Workflow workflow, Action<WorkflowStateResult> stateCallback, Action<WorkflowProgress> progressCallback,
            Action<string> messageCallback, Action completedCallback, UserAuthenticationInfo userAuthenticationInfo,
            bool isHighEndModel, EmailServerInfo emailServerInfo)
        {
            var item = new QueuedItem
            {
                RegisterID = Guid.NewGuid().ToString(),
                Workflow = workflow,
                StateCallback = stateCallback,
                ProgressCallback = progressCallback,
                CompletedCallback = completedCallback,
            };
            lock (sync)
            {
                items.Add(item);
                if (!running)
                {
                    running = true;
                    new Thread(Run) { IsBackground = true, Name = "WorkflowQueue" }.Start();
                }
            }
            return item.RegisterID;
        }

        /// <summary>Cancels a queued or running workflow; false when it is not in the queue.</summary>
        public bool Remove(string registerID)
        {
            lock (sync)
            {
                var item = items.FirstOrDefault(i => i.RegisterID == registerID);
                if (item == null)
                {
                    return false;
                }
                item.IsCancelled = true;
                return true;
            }
        }

        public List<QueuedItemStatus> GetQueuedItemStatusList()
        {
            lock (sync)
            {
                return items.Select(i => new QueuedItemStatus { RegisterID = i.RegisterID, State = i.State }).ToList();
            }
        }

        public void Dispose()
        {
        }

        private void Run()
        {
            while (true)
            {
                QueuedItem item;
                lock (sync)
                {
                    item = items.FirstOrDefault();
                    if (item == null)
                    {
                        running = false;
                        return;
                    }
                }
                item.Execute();
                lock (sync)
                {
                    items.Remove(item);
                }
            }
        }

        private class QueuedItem : IJobContext
        {
            public string RegisterID { get; set; }
            public Workflow Workflow { get; set; }
            public Action<WorkflowStateResult> StateCallback { get; set; }
            public Action<WorkflowProgress> ProgressCallback { get; set; }
            public Action CompletedCallback { get; set; }
            public volatile bool IsCancelled;
            public WorkflowState State { get; private set; } = WorkflowState.Waiting;

            private JobKind jobKind;

            /// <summary>Runs the input, filter and output jobs in order, each on the pages the one before produced.</summary>
            public void Execute()
            {
                var pages = new string[0];
                var result = WorkflowState.Completed;
                try
                {
                    if (!IsCancelled)
                    {
                        Report(WorkflowState.Starting);
                    }
                    var jobs = Workflow.InputJobsList.Select(j => (JobKind.Input, j))
                        .Concat(Workflow.FilterJobsList.Select(j => (JobKind.Filter, j)))
                        .Concat(Workflow.OutputJobsList.Select(j => (JobKind.Output, j)));
                    foreach (var (kind, job) in jobs)
                    {
                        jobKind = kind;
                        CheckCancelled();
                        Progress(JobState.NotStarted, pages.Length);
                        Progress(JobState.Started, pages.Length);
                        pages = JobExecutor.Create(job.JobId).Execute(job.JobData, pages, this).ToArray();
                        CheckCancelled();
                        Progress(JobState.Completed, pages.Length, new JobResult { ImagePathArray = pages });
                    }
                }
                catch (OperationCanceledException)
                {
                    Progress(JobState.Cancelled, pages.Length, new JobResult { ElravoErrorInfo = new ElravoErrorInfo(ElravoCoreErrorCode.ElravoCoreErrorWFCancelResult) });
                    result = WorkflowState.Cancelled;
                }
                catch (JobFailedException e)
                {
                    Progress(JobState.Failed, pages.Length, new JobResult { ElravoErrorInfo = new ElravoErrorInfo(e.ErrorCode) });
                    result = WorkflowState.Error;
                }
                catch (Exception)
                {
                    Progress(JobState.Failed, pages.Length, new JobResult { ElravoErrorInfo = new ElravoErrorInfo(ElravoCoreErrorCode.UNEXPECTED_ERROR) });
                    result = WorkflowState.Error;
                }
                Report(result);
                Call(() => CompletedCallback?.Invoke());
            }

            public string WorkDirectory => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "workflowcache", RegisterID);

            /// <summary>The files written so far go with the progress, as the program reads them there.</summary>
            public void PageDone(IList<string> pages)
            {
                Progress(JobState.InProgress, pages.Count, new JobResult { ImagePathArray = pages.ToArray() });
                CheckCancelled();
            }

            public void CheckCancelled()
            {
                if (IsCancelled)
                {
                    throw new OperationCanceledException();
                }
            }

            private void Report(WorkflowState state)
            {
                State = state;
                Call(() => StateCallback?.Invoke(new WorkflowStateResult { RegisterID = RegisterID, State = state }));
            }

            private void Progress(JobState state, int pageCount, JobResult jobResult = null)
            {
                Call(() => ProgressCallback?.Invoke(new WorkflowProgress
                {
                    JobKind = jobKind,
                    Stage = WorkflowStage.Main,
                    JobState = state,
                    JobProgress = new JobProgress { TotalNum = pageCount },
                    JobResult = jobResult ?? new JobResult(),
                }));
            }

            /// <summary>A callback that throws does not stop the queue.</summary>
            private static void Call(Action callback)
            {
                try
                {
                    callback();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
