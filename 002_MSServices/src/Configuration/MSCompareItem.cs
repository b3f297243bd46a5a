/*
 * Records one difference found when two configurations are compared: which kind of element it
 * concerns, whether it was added, removed or changed, how serious it is, and the path of node
 * names that leads to it. Callers push names onto a shared stack as they descend and pass that
 * stack in. Each constructor copies the stack to an array, so the caller's later pops do not alter
 * the item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MS.Services.Configuration;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Dados de Comparação entre Service Providers
    /// </summary>
    public class MSCompareItem
    {
        public CompareType Type;

        public CompareAction Action;

        public ComparePriority Priority;

        public string[] NodeNames;

        public string OldValue;

        public string NewValue;

        public MSCompareItem( CompareType type, CompareAction action, ComparePriority priority, Stack<string> fields)
        {
            Type = type;
            // Stack.ToArray lists items in pop order, so NodeNames[0] is the name pushed last, the
            // innermost node.
            NodeNames =fields.ToArray();
            Action = action;
            Priority = priority;
            OldValue = "";
            NewValue = "";
        }

        /// <summary>
        /// Used for value changes, so Action is always Change here.
        /// </summary>
        public MSCompareItem(CompareType type, ComparePriority priority, Stack<string> fields, string oldValue, string newValue)
        {
            Type = type;
            NodeNames = fields.ToArray();
            Action = CompareAction.Change;
            Priority = priority;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder(6);

            buffer.Append("Type: ");
            buffer.Append(Type.ToString());
            buffer.Append(" Action: ");
            buffer.Append(Action.ToString());
            buffer.Append(" Priority: ");
            buffer.Append(Priority.ToString());
            buffer.Append(" Nodes [");
            buffer.Append(NodeNames.Length);
            buffer.Append("] : ");
            
            // Each name is followed by "/". For example, a stack that had "svc" pushed and then
            // "descUrl" prints "Nodes [2] : descUrl/svc/".
            foreach( string nodeName in NodeNames)
            {
                buffer.Append(nodeName);
                buffer.Append("/");
                
            }

            buffer.Append(" OldValue: ");
            buffer.Append(OldValue);
            buffer.Append(" NewValue: ");
            buffer.Append(NewValue);

            return buffer.ToString();
        }
    }
}
