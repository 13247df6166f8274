using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Object that encapsulates the properties required for a custom tool strip command and allows it to execute itself.
    /// </summary>
    public class CustomToolStripCommand : IEditableObject
    {
        #region fields
        private readonly EditableObjectHelper _editableObjectHelper;

        private string _commandName;    
        private string _commandPath;
        private string _commandParams;
        private string _commandTooltip;
        private string _imagePath;

        private int _commandIndex;

        [NonSerialized()]
        private PropertyChangedEventHandler _PropertyChanged;
        #endregion

        #region events
        /// <summary>
        /// Notify anyone interested in any changes made to this object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Delegate.Combine and Remove accept a null current value, so the first add and the
            // last remove need no special case.
            add { _PropertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_PropertyChanged, value); }
            remove { _PropertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_PropertyChanged, value); }
        }
        #endregion

        #region properties
        /// <summary>
        /// The path to the executable or url to launch when executing the command.  Notification is
        /// raised when the value changes and if the CommandName is not supplied in the constructor
        /// or explicitly set, it will be set to the executable or url file name.
        /// </summary>
        /// <remarks>
        /// Examples:
        /// Notepad.exe
        /// http://www.cnn.com
        /// </remarks>
        public string CommandPath
        {
            get { return _commandPath; }
            set
            {
                // Notification is raised only on an actual change, never on assigning the same
                // value.
                if (!ValueUtility.AreValuesEqual(value, _commandPath))
                {
                    _commandPath = value;
                    // The name is derived only while no name is set, so later path changes leave
                    // it alone. It goes through the CommandName setter, so the CommandName
                    // notification fires before the CommandPath one.
                    if (string.IsNullOrEmpty(_commandName))
                    {
                        SetNameFromPath();
                    }
                    NotifyPropertyChanged("CommandPath");
                }
            }
        }

        /// <summary>
        /// The path to an image to use by the command, when defined.
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                if (!ValueUtility.AreValuesEqual(value, _imagePath))
                {
                    _imagePath = value;
                    NotifyPropertyChanged("ImagePath");
                }
            }
        }

        /// <summary>
        /// The friendly name of the command.  It can be the executable name, or url file name, or something more
        /// suited to the user.  Notification is raised when the value changes.
        /// </summary>
        public string CommandName
        {
            get { return _commandName; }
            set
            {
                if (!ValueUtility.AreValuesEqual(value, _commandName))
                {
                    _commandName = value;
                    NotifyPropertyChanged("CommandName");
                }
            }
        }

        /// <summary>
        /// The index of the command within the tool strip command collection to which it belongs.
        /// </summary>
        public int CommandIndex
        {
            get { return _commandIndex; }
            set { _commandIndex = value; }
        }

        /// <summary>
        /// The parameters to supply the executable or url when it is launched. Notification is raised
        /// when the value changes.
        /// 
        /// These arguments can include dynamic arguments from the result of a {YourEntityObject:Property} construct.
        /// This construct, when executed, looks for the underlying property named in the construct contained in YourEntityObject,
        /// (regardedless of container object type, (entity, keycode, etc.)) and
        /// generates a LIST of property values based on the number of search results. This LIST is then injected into the
        /// arguments before the external program/url is called.
        /// 
        /// If there are no properties that match, no arguments are injected.
        /// </summary>
        public string Parameters
        {
            get { return _commandParams; }
            set
            {
                if (!ValueUtility.AreValuesEqual(value, _commandParams))
                {
                    _commandParams = value;
                    NotifyPropertyChanged("Parameters");
                }
            }
        }

        /// <summary>
        /// The id of the command that can be used to indicate uniqueness in the command collection. Notification is not raised
        /// when the value changes since this is not implementing INotifyPropertyChanged. Reason for this is that if it is selected,
        /// the containing collection of commands is already notified and will bind appropriately.
        /// </summary>
        [DefaultValue(-1)]
        public int CommandId
        {
            get
            {
                // -1 marks an unassigned id: an id is generated on first read and kept afterwards.
                // Assigning -1 makes the next read generate a new one.
                if (_commandId == -1)
                {
                    _commandId = this.GenerateCommandId();
                }
                return _commandId;
            }
            set { _commandId = value; }
        }

        /// <summary>
        /// The tooltip to display when the tool strip button is created. Notification is raised when the value changes.
        /// </summary>
        public string CommandTooltip
        {
            get { return _commandTooltip; }
            set
            {
                if (!ValueUtility.AreValuesEqual(value, _commandTooltip))
                {
                    _commandTooltip = value;
                    NotifyPropertyChanged("CommandTooltip");
                }
            }
        }                

		/// <summary>
		/// Specifies whether the Text property is visible to a control whose Text is associated with its Name.
		/// </summary>
		[DefaultValue(true)]
        public bool IsTextVisible
        {
			get { return _isTextVisible; }
			set
			{
				if (_isTextVisible != value)
				{
					_isTextVisible = value;
					this.NotifyPropertyChanged("IsTextVisible");
				}
			}
		}
        #endregion

        #region private variables
        [DefaultValue(-1)]
        private int _commandId = -1;

		[DefaultValue(true)]
		private bool _isTextVisible = true;
        #endregion

        #region constructors
        /// <summary>
        /// Create a new custom tool strip command ready to be persisted or used in a custom tool strip configuration.
        /// </summary>
        public CustomToolStripCommand()
        {
            _editableObjectHelper = new EditableObjectHelper(this);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Launch the desired executable or url.
        /// </summary>
        public bool Execute()
        {
            // Failures are logged and reported as false instead of being thrown to the caller.
            bool result = false;
            Process process = new Process();

            try
            {
                FillStartInfo(process.StartInfo);
                // Logged before Start, so the command line appears in the log even when the launch
                // fails.
                Log.Info("Executing custom command with Command Path = '{0}' and arguments = '{1}'", process.StartInfo.FileName, process.StartInfo.Arguments);

                // The process is started but not waited for; its exit code is never read.
                process.Start();
                result = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Executing custom command with Command Path = '{0}' and arguments = '{1}'", process.StartInfo.FileName, process.StartInfo.Arguments);
            }
            return result;
        }

        #region private FillStartInfo
        private void FillStartInfo(ProcessStartInfo info)
        {
            // FileName is always the path; arguments are applied below only when non-empty after
            // trimming.
            info.FileName = this.CommandPath;

            // add arg bindings
            string formattedArgs = this.ResolveCommandArguments();        
            
            if (!string.IsNullOrEmpty(formattedArgs))
            {
            	formattedArgs = formattedArgs.Trim();
            }            
            
            // Empty or whitespace-only arguments leave Arguments unset and FileName as the bare
            // path.
            if (string.IsNullOrEmpty(formattedArgs))
            {
                return;
            }

            // For web URLs the arguments become part of the URL, not process arguments. Example: a
            // path without '?' and arguments "q=a b" give the path followed by "?q=a%20b". If the
            // path or arguments already contain '?', they are appended unchanged.
            if (this.IsWebURL())
            {
                string url = CommandPath + formattedArgs;

                if (!url.Contains("?"))
                {
                    formattedArgs = "?" + formattedArgs;
                }

                info.FileName += DoURLEncoding(formattedArgs);
            }
            else
            {
                info.Arguments = formattedArgs;
            }
        }

        /// <summary>
        /// Only spaces are encoded; every other character passes through unchanged.
        /// </summary>
        private static string DoURLEncoding(string args)
        {
            // ensure all spaces are %20
            args = args.Replace(" ", "%20");

            return args;
        }
        #endregion

        #region private ResolveCommandArguments
        private string ResolveCommandArguments()
        {
            // Bindings come from the active explorer's module on every call, so results depend on
            // what is active when the command runs.
            ArgumentBindingDictionary argBindings = BuildArgumentBindingList();
            
            // Do we have any with a length less than 1 or the parms are null
            if (argBindings.Count < 1 || Parameters == null)
            {
                // With no bindings or no parameters, the text is returned unchanged, braces
                // included.
                return Parameters;
            }
            
            // Let's start analyzing the parms for {}
            // Split the parms on the '{'
            char[] delim = { '{' };
            // Example: "id={Account}&x=1" splits into "id=" and "Account}&x=1". The second part
            // gives alias "Account" and suffix "&x=1", so the result is "id=" + value + "&x=1".
            string[] parts = Parameters.Split(delim);
            if (parts.Length < 2)
            {
                return Parameters;
            }

            // Let's grab the entity object
            object entityObject = GetEntityObject();
            
            // Text before the first '{' is kept verbatim.
            string toReturn = parts[0];
            bool ignoreClosingBracket = false; 
                    
            // We have something.  We can start at 1 since we know
            // the 0 element could fail our check.
            for (int ix = 1; ix < parts.Length; ix++)
            {
                string part = parts[ix];
                int index = part.IndexOf('}');
            
                // The look up item either needs to have a length longer
                // than 1 character or the next element needs to 
                // contain the escape sequence '}}'
                if (index <= 0)
                {
                    // A part with no '}', or one starting with '}', contributes nothing, including
                    // any text it carries. If the next part holds "}}", the next substitution gets
                    // a literal '{' in front.
                    if ((ix < parts.Length - 1) && (parts[ix + 1].IndexOf("}}") != -1))
                    {
                        // We have a situation 
                        // =#{}}Your Value#{}}=
                        ignoreClosingBracket = true;
                    }
            
                    // Just continue because we really can't do anything
                    // with a single '}' in the part
                    continue;
                }
            
                // We now know we have a valid arg alias and potentially
                // a piece of text following it.
                string alias = part.Substring(0, index);

                //This could have come back as an empty string.  That is okay
                string argValue = "";
                // Aliases match binding DisplayNames. An unknown alias, or a missing entity
                // object, substitutes an empty string.
                if (argBindings.ContainsKey(alias))
                {
                    argValue = ResolveArgument(entityObject, argBindings[alias]);
                }

                // Now we need to complete the arg by appending what we have or the
                // '{' if we found the situation 
                // =#{}}Your Value#{}}=
                string prefix = null;
                if (ignoreClosingBracket)
                {
                    // Tack on the '{'
                    prefix = "{";

                    // Reset the condition
                    ignoreClosingBracket = false;
                }

                // Now we add the rest of the string if it exists, but only if we 
                // aren't at the end on the part.
                string suffix = null;
                // index < Length - 1 means there is text after the closing '}'.
                if (index < part.Length - 1)
                {
                    suffix = part.Substring(index + 1);
                }

                // Now we add the blended part onto the original string
                toReturn = toReturn + prefix + argValue + suffix;
            }

            // return some results
            if (string.IsNullOrEmpty(toReturn))
            {
                return toReturn;
            }
            else
            {
                // Line breaks from the template or resolved values become spaces, so the arguments
                // stay on one line.
                return toReturn.Replace('\n', ' ').Replace('\r', ' ');
            }
        }

        private object GetEntityObject()
        {
            try
            {
                // Any failure reaching the active module's entity is logged and treated as having
                // no entity object.
                return TDE.ActiveExplorer.Module.EntityObject;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Retrieving entity object");
                return null;
            }
        }

        private string ResolveArgument(object obj, CustomCommandArgumentBinding binding)
        {
            // With no entity object every alias resolves to an empty string, not null.
            if (obj == null)
            {
                return "";
            }

            // Special bindings are resolved by the active module's
            // ResolveCustomCommandArgumentBinding, which returns null unless overridden. Plain
            // bindings read the dotted property path by reflection.
            if (binding.IsSpecial)
            {
                return ResolveSpecialArgument(obj, binding);
            }
            else
            {
                return binding.GetValue(obj);
            }
        }

        private string ResolveSpecialArgument(object obj, CustomCommandArgumentBinding binding)
        {
            return TDE.ActiveExplorer.Module.ResolveCustomCommandArgumentBinding(obj, binding.PropertyName);
        }

        private ArgumentBindingDictionary BuildArgumentBindingList()
        {
            ArgumentBindingDictionary argList = new ArgumentBindingDictionary();

            // Retrieve the arg bindings
            CustomCommandArgumentBinding[] bindings = this.GetArgumentBindings();

            // Now check for null or count < 1
            if (bindings == null || bindings.Length < 1)
            {
                return argList;
            }

            // We have something, add each binding under its display name
            foreach (CustomCommandArgumentBinding binding in bindings)
            {
                // Keyed by DisplayName, which is the alias written between braces in Parameters.
                argList.Add(binding.DisplayName, binding);
            }

            return argList;
        }

        private CustomCommandArgumentBinding[] GetArgumentBindings()        
        {
            return TDE.ActiveExplorer.Module.EntityArgumentBindings;
        }
        #endregion
        #endregion

        #region IEditableObject Members

        /// <summary>
        /// Start an edit of the memory resident configuration object.  Typically used by a control to indicate
        /// the object that is being bound is being edited.
        /// </summary>
        public void BeginEdit()
        {
            _editableObjectHelper.BeginEdit();
        }

        /// <summary>
        /// Puts the object into a state where it is consider in edit, but no change is patented to the concrete property
        /// unit invoking CopyChanges manually or EndEdit.
        /// </summary>
        public void EndEdit()
        {
            _editableObjectHelper.EndEdit();
        }

        /// <summary>
        /// Returns the concrete property to a state that was prior the invocation of BeginEdit.
        /// </summary>
        public void CancelEdit()
        {
            _editableObjectHelper.CancelEdit();
        }
        #endregion        

        #region private methods
        private void NotifyPropertyChanged(string eventInformation)
        {
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(eventInformation));
            }
        }

        // Get the name of the command from the result of the extract on the command path 
        // if the name is not set.
        private void SetNameFromPath()
        {
            // Never overwrites an existing name and does nothing without a path.
            if(!string.IsNullOrEmpty(_commandName) || string.IsNullOrEmpty(_commandPath))
            {
                return;
            }

            CommandName = ExtractCommandName();
        }   
  
        private string ExtractCommandName()
        {
            if (IsWebURL())
            {
                return ExtractWebCommandName(_commandPath);
            }
            else
            {
                return ExtractFileCommandName(_commandPath);
            }
        }

        /// <summary>
        /// LastIndexOf gives -1 when there is no backslash, so +1 yields 0 and the whole path
        /// becomes the name. "C:\Tools\app.exe" gives "app.exe".
        /// </summary>
        private string ExtractFileCommandName(string path)
        {
            return path.Substring(path.LastIndexOf("\\") + 1);
        }

        private string ExtractWebCommandName(string path)
        {
            // Everything after the last '/': a trailing '/' gives an empty name, and any query
            // string stays in the name.
            return path.Substring(path.LastIndexOf("/") + 1);
        }

        #region private GenerateCommandId
        private int GenerateCommandId()
        {
            int hashCode = this.GetHashCode();
            // The sum is a long. For any current date Ticks far exceeds an int, so the sum is
            // positive, and % int.MaxValue keeps the result in 0..int.MaxValue-1; it never equals
            // the -1 marker. Uniqueness is not guaranteed.
            int commandId = (int)((hashCode + DateTime.Now.Ticks) % int.MaxValue);

            return commandId;
        }
        #endregion

        #endregion

        #region public methods
        public bool IsWebURL()
        {
            return ((!string.IsNullOrEmpty(_commandPath)) && (_commandPath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || _commandPath.StartsWith("https://", StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Create a deep copy of this custom tool strip command.
        /// </summary>
        /// <returns></returns>
        public CustomToolStripCommand Clone()
        {
            // The constructor gives the clone its own edit helper, and PropertyChanged subscribers
            // are not copied. An id still at -1 stays unassigned, so the clone generates its own
            // on first read.
            CustomToolStripCommand clone = new CustomToolStripCommand();
            clone._commandId = this._commandId;
            clone._commandIndex = this._commandIndex;
            // Fields are copied directly, bypassing the setters, so no notifications fire and
            // CommandName is not re-derived.
            clone._commandName = this._commandName;
            clone._commandParams = this._commandParams;
            clone._commandPath = this._commandPath;
            clone._commandTooltip = this._commandTooltip;          
            clone._imagePath = this._imagePath;
			clone._isTextVisible = this._isTextVisible;
            
            return clone;
        }

        #endregion
    }
}
