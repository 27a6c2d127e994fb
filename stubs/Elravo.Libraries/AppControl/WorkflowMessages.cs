// Stand-in for the maker's push workflow command messages (WorkflowCommand.Message): the JSON
// contents of the requests a device's panel sends to the program's workflow service, and of its
// answers.
using System.Collections.Generic;

namespace WorkflowCommand.Message
{
    public enum SortOrder
    {
        Ascending,
        Descending,
    }

    /// <summary>Runs the saved workflow with the ID.</summary>
    public class ExecuteWorkflowRequest
    {
        public string ID { get; set; }
    }

    public class ExecuteWorkflowResponse
    {
    }

    /// <summary>Runs the workflow registered to a button of the device.</summary>
    public class ExecuteButtonWorkflowRequest
    {
        public int ButtonNumber { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
    }

    public class ExecuteButtonWorkflowResponse
    {
    }

    /// <summary>Asks for a page of the workflows that scan with a device.</summary>
    public class ListWorkflowsRequest
    {
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public int StartIndex { get; set; }
        public int Count { get; set; }
        public SortOrder SortOrder { get; set; }
    }

    public class ListWorkflowsResponse
    {
        public List<WorkflowInfo> Workflows { get; set; }
        public bool NextPage { get; set; }
    }

    /// <summary>A workflow as the device's panel lists it.</summary>
    public class WorkflowInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }

    public class GetWorkflowDetailRequest
    {
        public string ID { get; set; }
    }

    /// <summary>A workflow's name and what it does, as the device's panel shows it.</summary>
    public class GetWorkflowDetailResponse
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public bool RequireConfirmation { get; set; }
        public List<string> Jobs { get; set; }
    }

    public class ErrorMessage
    {
        public string Message { get; set; }
    }
}
