/*
 * Holds one service entry's design-time settings and builds a fresh AtomData from them each time
 * the AtomData property is read. The child hooks work together on the executor: OnChildAdding
 * refuses a second ExecutorNode, OnChildAdded records the new one's name and follows its renames,
 * OnChildRemoved clears that name, and OnChildRemoving refuses to drop a NullExecutorNode. The
 * logging source is held as a node reference whose handlers keep loggingSourceName current.
 * Validate reports a node that has children but no executor, or more than one.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources;
using MS.Services.Configuration;
using System.ComponentModel.Design;

namespace MS.Services.Configuration.Design
{
  /// <summary>
  /// Service entry node; owns at most one executor child and keeps the executor name in step with
  /// adding, renaming and removing it.
  /// </summary>
  [ImageAttribute(typeof(AtomNode))]
  [SelectedImageAttribute(typeof(AtomNode))]
	public class AtomNode : ConfigurationNode
	{
		/// <summary>
		/// Set only by the child hooks below, never through a property, so it follows the tree
		/// rather than user input.
		/// </summary>
		private string executorName;
    private bool requiresAuthentication;
    private string allowedRolesForUsers;
    private string description;
		private bool oneWay;
    private bool returnDataSet;
    
    // Logging
    private TraceSourceNode loggingSourceNode;
    /// <summary>
    /// Starts from the loaded data's category name while loggingSourceNode starts null; the setter
    /// and the rename handler update it, but AtomData reads the node's name instead.
    /// </summary>
    private string loggingSourceName;

    public AtomNode()
      : this(new AtomData(Properties.Resources.AtomNodeDisplayName))
    {
      // Runs after the chained constructor, so a new node returns a DataSet by default whatever
      // the fresh AtomData held.
      this.returnDataSet = true;
    }

    public AtomNode(AtomData data)
      : base(data.Name)
    {
      this.allowedRolesForUsers = data.AllowedRoles;
      this.description = data.Description;
      this.loggingSourceName = data.LoggingCategoryName;
      this.oneWay = data.OneWay;
      this.requiresAuthentication = data.RequiresAuthentication;
      this.executorName = data.ExecutorName;
      this.returnDataSet = data.ReturnDataSet;
    }

    [SRCategory("CategoryProperties", typeof(Properties.Resources))]
    [SRDescription("AtomRequiresAuthenticationDescription", typeof(Properties.Resources))]
    public bool RequiresAuthentication
    {
      get { return requiresAuthentication; }
      set { requiresAuthentication = value; }
    }

    [SRDescription("AtomAllowedRolesDescription", typeof(Properties.Resources))]
    [System.ComponentModel.Editor(typeof(MultipleSelectEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TextAttribute("Security/RoleProviders.aspx?UT=User")]
    [SRCategory("CategoryProperties", typeof(Properties.Resources))]
    public string AllowedRolesForUsers
    {
      get { return allowedRolesForUsers; }
      set { allowedRolesForUsers = value; }
    }

    #region description

    [System.ComponentModel.Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SRCategory("CategoryProperties", typeof(Properties.Resources))]
    [SRDescription("AtomDescriptionDescription", typeof(Properties.Resources))]
    public string Description
    {
      get { return this.description; }
      set { this.description = value; }
    }

    [SRCategory("CategoryProperties", typeof(Properties.Resources))]
    [Required]
    [SRDescription("AtomOneWayDescription", typeof(Properties.Resources))]
    public bool OneWay
    {
      get
      {
        return oneWay;
      }
      set
      {
        oneWay = value;
      }
    }

    [SRDescription("AtomReturnDataSetDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryProperties", typeof(Properties.Resources))]
    public bool ReturnDataSet
    {
      get
      {
        return returnDataSet;
      }
      set
      {
        returnDataSet = value;
      }
    }

    #endregion

    #region Logging

    /// <summary>
    /// Gets or sets the <see cref="TraceSourceNode"/>.
    /// </summary>
    [SRDescription("LoggingCategoryNameDescription", typeof(Properties.Resources))]
    [SRCategory("CategoryGeneral", typeof(Properties.Resources))]
    [System.ComponentModel.Editor(typeof(ReferenceEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ReferenceType(typeof(TraceSourceNode))]
    public TraceSourceNode LoggingSource
    {
      get
      {
        return loggingSourceNode;
      }

      set
      {
        // CreateReference swaps the old reference for the new one; the first handler, for removal
        // of the referenced node, drops the reference, and the second, for its rename, copies the
        // new name.
        loggingSourceNode =
            LinkNodeHelper.CreateReference<TraceSourceNode>(
            loggingSourceNode,
            value,
            (sender, e) => loggingSourceNode = null,
            (sender, e) => loggingSourceName = e.Node.Name);

        // Assigned after the call so that a null value leaves an empty string rather than null;
        // clearing the reference in the grid therefore sets LoggingSourceName to string.Empty.
        loggingSourceName = (value == null) ? string.Empty : value.Name;
      }
    }

    /// <summary>
    /// Gets the name of the referenced node.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string LoggingSourceName
    {
      get
      {
        return loggingSourceName;
      }
    }

    #endregion

    #region AtomData

    /// <summary>
    /// Gets the <see cref="AtomData"/> that represents this node.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public AtomData AtomData
    {
      get
      {
        AtomData atomData = new AtomData(this.Name);
        atomData.AllowedRoles = this.AllowedRolesForUsers;
        atomData.Description = this.Description;
        atomData.OneWay = this.OneWay;
        atomData.RequiresAuthentication = this.RequiresAuthentication;
        // Uses the executor child's name, kept through its renames, cleared to null when it was
        // removed.
        atomData.ExecutorName = this.executorName;
        atomData.ReturnDataSet = this.returnDataSet;
        atomData.Category = Helper.GetCategoryPathName(this);

        // The null check goes through the property and then reads the field; with no source the
        // category name is empty, never null.
        if (LoggingSource != null)
        {
          atomData.LoggingCategoryName = this.loggingSourceNode.Name;
        }
        else
        {
          atomData.LoggingCategoryName = string.Empty;
        }

        return atomData;
      }
    } 

    #endregion

		protected override void OnChildRemoving(ConfigurationNodeChangedEventArgs e)
		{
			base.OnChildRemoving(e);
			// Throwing here refuses the removal, so a NullExecutorNode child stays in place; other
			// children, including other executors, are removed normally.
			if (e.Node is NullExecutorNode)
			{
				throw new ArgumentException(string.Format(Properties.Resources.CannotRemoveNullExecutorException, this.Name)); 
			}
		}

		protected override void OnChildRemoved(ConfigurationNodeChangedEventArgs e)
		{
			base.OnChildRemoved(e);
			if (e.Node is ExecutorNode)
			{
				this.executorName = null;
			}
		}

		protected override void OnChildAdding(ConfigurationNodeChangedEventArgs e)
    {
      base.OnChildAdding(e);

			// Only executor children are checked, against the children already present. Example:
			// an entry that holds a FileExecutorNode and is given an MSMQExecutorNode throws with
			// MoreThanOneExecutorException, while adding a NameValueNode is not checked.
			if (e.Node is ExecutorNode)
			{
				bool executorNodeFound = false;

				this.Nodes.ForEach(delegate(ConfigurationNode n)
				{                  
					if (n is ExecutorNode)
					{
						executorNodeFound = true;
					}
				});

				if (executorNodeFound)
				{
					throw new ArgumentException(string.Format(Properties.Resources.MoreThanOneExecutorException, this.Name)); 
				}
			}
    }

		/// <summary>
		/// Records the new executor's name at add time and again whenever the executor is renamed.
		/// </summary>
		protected override void OnChildAdded(ConfigurationNodeChangedEventArgs e)
		{
			base.OnChildAdded(e);

			ExecutorNode executorNode = e.Node as ExecutorNode;
			if (executorNode != null)
			{
				this.executorName = executorNode.Name;
				// Each rename of the executor overwrites executorName through this handler.
				executorNode.Renamed += (sender, args) => this.executorName = args.Node.Name;
			}
		}

    public override void Validate(IList<ValidationError> errors)
    {
      base.Validate(errors);

      // A node with no children at all gets no error here; only a node with some children is
      // checked for exactly one executor.
      if (this.Nodes.Count > 0)
      {
        bool executorNodeFound = false;
        
        // Every executor after the first adds one error: three executors give two
        // MoreThanOneExecutor errors, and none gives a single AtLeastOneExecutor error.
        foreach(ConfigurationNode node in Hierarchy.FindNodesByType(this, typeof(ExecutorNode)))
        {
          if (executorNodeFound)
          {
            errors.Add(new ValidationError(this, "Nodes", string.Format(Properties.Resources.MoreThanOneExecutorException, this.Name)));
          }
          else
          {
            executorNodeFound = true;
          }
        }

        if (!executorNodeFound)
        {
          errors.Add(new ValidationError(this, "Nodes", string.Format(Properties.Resources.AtLeastOneExecutorException, this.Name)));
        }
      }
    }
	}
}
