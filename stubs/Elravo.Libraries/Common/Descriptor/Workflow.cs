// Stand-in for the maker's workflow messages (Elravo.Common.Descriptor.Workflow): a workflow is its input, filter and output jobs, each a job ID with its serialized parameter.
using System.Collections.Generic;

namespace Elravo.Common.Descriptor.Workflow
{
    public sealed class SerializedJob : DescriptorMessage<SerializedJob, SerializedJob.Builder>
    {
        public string JobId => Get<string>();
        public Google.ProtocolBuffers.ByteString JobData => Get<Google.ProtocolBuffers.ByteString>();

        public sealed class Builder : BuilderBase
        {
            public string JobId => Get<string>();
            public Builder SetJobId(string value) => Set(value);
            public Google.ProtocolBuffers.ByteString JobData => Get<Google.ProtocolBuffers.ByteString>();
            public Builder SetJobData(Google.ProtocolBuffers.ByteString value) => Set(value);
        }
    }

    public sealed class WorkflowDescription : DescriptorMessage<WorkflowDescription, WorkflowDescription.Builder>
    {
        public string Name => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public string Name => Get<string>();
            public Builder SetName(string value) => Set(value);
        }
    }

    public sealed class WFLog : DescriptorMessage<WFLog, WFLog.Builder>
    {
        public string Key => Get<string>();
        public string Value => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public string Key => Get<string>();
            public Builder SetKey(string value) => Set(value);
            public string Value => Get<string>();
            public Builder SetValue(string value) => Set(value);
        }
    }

    public sealed class JobCommon : DescriptorMessage<JobCommon, JobCommon.Builder>
    {
        public static class Types
        {
            public enum Interactivity
            {
                AlwaysNotification,
                NeverNotification,
            }
        }

        public string JobId => Get<string>();
        public Types.Interactivity ExeValidationMode => Get<Types.Interactivity>();
        public Types.Interactivity PreExeValidationMode => Get<Types.Interactivity>();
        public bool SuccesiveInputJobExecution => Get<bool>();
        public string Uuid => Get<string>();

        public sealed class Builder : BuilderBase
        {
            public string JobId => Get<string>();
            public Builder SetJobId(string value) => Set(value);
            public Types.Interactivity ExeValidationMode => Get<Types.Interactivity>();
            public Builder SetExeValidationMode(Types.Interactivity value) => Set(value);
            public Types.Interactivity PreExeValidationMode => Get<Types.Interactivity>();
            public Builder SetPreExeValidationMode(Types.Interactivity value) => Set(value);
            public bool SuccesiveInputJobExecution => Get<bool>();
            public Builder SetSuccesiveInputJobExecution(bool value) => Set(value);
            public string Uuid => Get<string>();
            public Builder SetUuid(string value) => Set(value);
        }
    }

    public sealed class Workflow : DescriptorMessage<Workflow, Workflow.Builder>
    {
        public static class Types
        {
            public enum WorkflowType
            {
                Scan,
                Workflow = Scan,
                Local,
            }
        }

        public string Uuid => Get<string>();
        public Types.WorkflowType WorkflowType => Get<Types.WorkflowType>();
        public IList<SerializedJob> InputJobsList => GetList<SerializedJob>();
        public int InputJobsCount => InputJobsList.Count;
        public IList<SerializedJob> FilterJobsList => GetList<SerializedJob>();
        public int FilterJobsCount => FilterJobsList.Count;
        public IList<SerializedJob> OutputJobsList => GetList<SerializedJob>();
        public int OutputJobsCount => OutputJobsList.Count;
        public string CreatedDate => Get<string>();
        public string UuidWhenExport => Get<string>();
        public string ApplicationVersionWhenExport => Get<string>();
        public string ApplicationVersionWhenLastSave => Get<string>();
        public bool RequireConfirmation => Get<bool>();
        public WorkflowDescription Description => Get<WorkflowDescription>();
        public bool IsPushWorkflowForImport => Get<bool>();
        public bool IsExportWorkflow => Get<bool>();
        public IList<WFLog> LogDictionalyList => GetList<WFLog>();
        public int LogDictionalyCount => LogDictionalyList.Count;

        public sealed class Builder : BuilderBase
        {
            public string Uuid => Get<string>();
            public Builder SetUuid(string value) => Set(value);
            public Types.WorkflowType WorkflowType => Get<Types.WorkflowType>();
            public Builder SetWorkflowType(Types.WorkflowType value) => Set(value);
            public IList<SerializedJob> InputJobsList => GetList<SerializedJob>();
            public int InputJobsCount => InputJobsList.Count;
            public Builder AddInputJobs(SerializedJob value) => Add(value);
            public Builder AddInputJobs(SerializedJob.Builder builder) => Add(builder.Build());
            public Builder AddRangeInputJobs(IEnumerable<SerializedJob> values) => AddRange(values);
            public Builder SetInputJobs(int index, SerializedJob value) => SetAt(index, value);
            public Builder ClearInputJobs() => Clear();
            public IList<SerializedJob> FilterJobsList => GetList<SerializedJob>();
            public int FilterJobsCount => FilterJobsList.Count;
            public Builder AddFilterJobs(SerializedJob value) => Add(value);
            public Builder AddFilterJobs(SerializedJob.Builder builder) => Add(builder.Build());
            public Builder AddRangeFilterJobs(IEnumerable<SerializedJob> values) => AddRange(values);
            public Builder SetFilterJobs(int index, SerializedJob value) => SetAt(index, value);
            public Builder ClearFilterJobs() => Clear();
            public IList<SerializedJob> OutputJobsList => GetList<SerializedJob>();
            public int OutputJobsCount => OutputJobsList.Count;
            public Builder AddOutputJobs(SerializedJob value) => Add(value);
            public Builder AddOutputJobs(SerializedJob.Builder builder) => Add(builder.Build());
            public Builder AddRangeOutputJobs(IEnumerable<SerializedJob> values) => AddRange(values);
            public Builder SetOutputJobs(int index, SerializedJob value) => SetAt(index, value);
            public Builder ClearOutputJobs() => Clear();
            public string CreatedDate => Get<string>();
            public Builder SetCreatedDate(string value) => Set(value);
            public string UuidWhenExport => Get<string>();
            public Builder SetUuidWhenExport(string value) => Set(value);
            public string ApplicationVersionWhenExport => Get<string>();
            public Builder SetApplicationVersionWhenExport(string value) => Set(value);
            public string ApplicationVersionWhenLastSave => Get<string>();
            public Builder SetApplicationVersionWhenLastSave(string value) => Set(value);
            public bool RequireConfirmation => Get<bool>();
            public Builder SetRequireConfirmation(bool value) => Set(value);
            public WorkflowDescription Description => Get<WorkflowDescription>();
            public Builder SetDescription(WorkflowDescription value) => Set(value);
            public bool IsPushWorkflowForImport => Get<bool>();
            public Builder SetIsPushWorkflowForImport(bool value) => Set(value);
            public bool IsExportWorkflow => Get<bool>();
            public Builder SetIsExportWorkflow(bool value) => Set(value);
            public IList<WFLog> LogDictionalyList => GetList<WFLog>();
            public int LogDictionalyCount => LogDictionalyList.Count;
            public Builder AddLogDictionaly(WFLog value) => Add(value);
            public Builder AddLogDictionaly(WFLog.Builder builder) => Add(builder.Build());
            public Builder AddRangeLogDictionaly(IEnumerable<WFLog> values) => AddRange(values);
            public Builder SetLogDictionaly(int index, WFLog value) => SetAt(index, value);
            public Builder ClearLogDictionaly() => Clear();
        }
    }

    public sealed class ScanJobParam : DescriptorMessage<ScanJobParam, ScanJobParam.Builder>
    {
        public Device.DeviceInfoCapability DeviceInfo => Get<Device.DeviceInfoCapability>();
        public BaseFunc.ScanParam ScanParam => Get<BaseFunc.ScanParam>();
        public JobCommon JobCommon => Get<JobCommon>();
        public bool HasDeviceInfo => Has("DeviceInfo");

        public sealed class Builder : BuilderBase
        {
            public Device.DeviceInfoCapability DeviceInfo => Get<Device.DeviceInfoCapability>();
            public Builder SetDeviceInfo(Device.DeviceInfoCapability value) => Set(value);
            public BaseFunc.ScanParam ScanParam => Get<BaseFunc.ScanParam>();
            public Builder SetScanParam(BaseFunc.ScanParam value) => Set(value);
            public JobCommon JobCommon => Get<JobCommon>();
            public Builder SetJobCommon(JobCommon value) => Set(value);
        }
    }

    public sealed class SaveFileToLocalJobParam : DescriptorMessage<SaveFileToLocalJobParam, SaveFileToLocalJobParam.Builder>
    {
        public Application.FileActionSetting FileActionSetting => Get<Application.FileActionSetting>();
        public bool AutoCreateDirectory => Get<bool>();
        public JobCommon JobCommon => Get<JobCommon>();

        public sealed class Builder : BuilderBase
        {
            public Application.FileActionSetting FileActionSetting => Get<Application.FileActionSetting>();
            public Builder SetFileActionSetting(Application.FileActionSetting value) => Set(value);
            public bool AutoCreateDirectory => Get<bool>();
            public Builder SetAutoCreateDirectory(bool value) => Set(value);
            public JobCommon JobCommon => Get<JobCommon>();
            public Builder SetJobCommon(JobCommon value) => Set(value);
        }
    }
}
