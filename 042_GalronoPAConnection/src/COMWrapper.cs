using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Galrono.PAConnection
{
	/// <summary>
	/// Binds an interface to the COM server named by its [ComProgId]. The returned proxy forwards
	/// each call through IDispatch (by the member's DispId where it has one, else by name). The
	/// server is created on the first call, so a server that is not registered fails there with a
	/// COMException, like any other failed call.
	/// </summary>
	internal class COMWrapper : RealProxy
	{
		// CO_E_CLASSSTRING: "Invalid class string", what COM answers for an unregistered ProgId.
		private const int CO_E_CLASSSTRING = unchecked((int)0x800401F3);

		private readonly string _progId;
		private object _comObject;

		public static object CreateInstance(Type interfaceType)
		{
			ComProgIdAttribute progId = ComProgIdAttribute.GetAttribute(interfaceType);
			if (progId == null)
			{
				throw new ArgumentException(interfaceType.FullName + " has no ComProgId attribute", "interfaceType");
			}
			return new COMWrapper(interfaceType, progId.Value).GetTransparentProxy();
		}

		private COMWrapper(Type interfaceType, string progId) : base(interfaceType)
		{
			_progId = progId;
		}

		private object ComObject
		{
			get
			{
				if (_comObject == null)
				{
					Type comType = null;
					try
					{
						comType = Type.GetTypeFromProgID(_progId);
					}
					catch (NotImplementedException)
					{
						// no COM activation on this runtime: the server counts as not registered
					}
					if (comType == null)
					{
						throw new COMException("The COM server " + _progId + " is not registered", CO_E_CLASSSTRING);
					}
					_comObject = Activator.CreateInstance(comType);
				}
				return _comObject;
			}
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			MethodInfo method = (MethodInfo)call.MethodBase;
			object[] args = call.Args;
			try
			{
				object comObject = ComObject;
				ParameterInfo[] parameters = method.GetParameters();
				ParameterModifier[] modifiers = null;
				if (parameters.Length > 0)
				{
					ParameterModifier byRef = new ParameterModifier(parameters.Length);
					for (int i = 0; i < parameters.Length; i++)
					{
						Type type = parameters[i].ParameterType;
						byRef[i] = type.IsByRef;
						if (type.IsByRef && args[i] == null && type.GetElementType().IsValueType)
						{
							args[i] = Activator.CreateInstance(type.GetElementType());
						}
					}
					modifiers = new ParameterModifier[] { byRef };
				}

				DispIdAttribute dispId = (DispIdAttribute)Attribute.GetCustomAttribute(method, typeof(DispIdAttribute));
				string name = dispId != null ? "[DISPID=" + dispId.Value + "]" : method.Name;
				object result = comObject.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, comObject, args, modifiers, null, null);
				if (result != null && method.ReturnType.IsEnum)
				{
					result = Enum.ToObject(method.ReturnType, result);
				}
				return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				return new ReturnMessage(e.InnerException, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}
	}
}
