// Stand-in for MonoMod.RuntimeDetour and MonoMod.Cil: hook chains that the stand-in game runs, and IL hooks
// applied for real with Mono.Cecil and compiled into a DynamicMethod.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;
using CecilOpCode = Mono.Cecil.Cil.OpCode;
using CecilOpCodes = Mono.Cecil.Cil.OpCodes;

namespace MonoMod.RuntimeDetour
{
    /// <summary>Registers a detour for a method; the stand-in game runs it around that method's stock body.</summary>
    public class Hook
    {
        static readonly Dictionary<MethodBase, List<Delegate>> detours = new();
        /// <summary>
        /// Unlike MonoMod's Hook, which detours the method at once so every ordinary call runs the
        /// delegate, this stub only adds the delegate to a list kept per method, and only a
        /// HookChain built over that list ever runs it.
        /// </summary>
        public Hook(MethodBase from, Delegate to) => Of(from).Add(to);
        public static List<Delegate> Of(MethodBase method) => detours.TryGetValue(method, out var list) ? list : detours[method] = new();
    }

    /// <summary>
    /// The one helper behind every hooked method: with no hook it runs the stock body; each added hook wraps the
    /// chain built so far and receives it as orig.
    /// </summary>
    public sealed class HookChain<TOrig> where TOrig : Delegate
    {
        readonly TOrig stock;
        TOrig built;
        int builtFrom = -1;
        public readonly List<Delegate> Hooks;
        public HookChain(TOrig stock, List<Delegate> hooks = null) { this.stock = stock; Hooks = hooks ?? new(); }
        public TOrig Run
        {
            get
            {
                if (builtFrom != Hooks.Count) { built = Hooks.Aggregate(stock, Wrap); builtFrom = Hooks.Count; }
                return built;
            }
        }
        static TOrig Wrap(TOrig inner, Delegate hook)
        {
            var args = typeof(TOrig).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            return Expression.Lambda<TOrig>(Expression.Invoke(Expression.Constant(hook), args.Prepend<Expression>(Expression.Constant(inner))), args).Compile();
        }
    }
}

namespace MonoMod.Cil
{
    public class ILLabel
    {
        public Instruction Target;
        public ILLabel(Instruction target) => Target = target;
    }

    public class ILContext
    {
        public delegate void Manipulator(ILContext il);
        public readonly MethodDefinition Method;
        internal readonly Dictionary<MemberReference, MethodInfo> Imported = new();
        ILContext(MethodDefinition method) => Method = method;
        public Mono.Collections.Generic.Collection<Instruction> Instrs => Method.Body.Instructions;

        /// <summary>Reads the method's IL from its assembly, hands it to the manipulator and compiles the changed body.</summary>
        public static TDelegate Apply<TDelegate>(MethodInfo method, Manipulator manipulator) where TDelegate : Delegate
        {
            var module = ModuleDefinition.ReadModule(method.Module.Assembly.Location);
            var il = new ILContext((MethodDefinition)module.LookupToken(method.MetadataToken));
            manipulator(il);
            // Unlike a MonoMod ILHook, the method itself stays unchanged here; only the returned
            // delegate runs the edited IL.
            return (TDelegate)il.Compile(method).CreateDelegate(typeof(TDelegate));
        }

        static readonly Dictionary<short, System.Reflection.Emit.OpCode> emitOpCodes = typeof(System.Reflection.Emit.OpCodes).GetFields()
            .Select(f => (System.Reflection.Emit.OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        DynamicMethod Compile(MethodInfo method)
        {
            var body = Method.Body;
            body.SimplifyMacros();
            var types = method.GetParameters().Select(p => p.ParameterType);
            var dm = new DynamicMethod(method.Name, method.ReturnType, (method.IsStatic ? types : types.Prepend(method.DeclaringType)).ToArray(), method.DeclaringType, true);
            var gen = dm.GetILGenerator();
            var module = method.Module;
            foreach (var v in body.Variables) gen.DeclareLocal(module.ResolveType(v.VariableType.MetadataToken.ToInt32()));
            var labels = body.Instructions.ToDictionary(i => i, _ => gen.DefineLabel());
            foreach (var ins in body.Instructions)
            {
                gen.MarkLabel(labels[ins]);
                var op = emitOpCodes[ins.OpCode.Value];
                switch (ins.Operand)
                {
                    case null: gen.Emit(op); break;
                    case Instruction target: gen.Emit(op, labels[target]); break;
                    case Instruction[] targets: gen.Emit(op, targets.Select(t => labels[t]).ToArray()); break;
                    case ParameterDefinition p: gen.Emit(op, (short)(p == body.ThisParameter ? 0 : p.Sequence)); break;
                    case VariableDefinition v: gen.Emit(op, (short)v.Index); break;
                    case int n: gen.Emit(op, n); break;
                    case long n: gen.Emit(op, n); break;
                    case float n: gen.Emit(op, n); break;
                    case double n: gen.Emit(op, n); break;
                    case string s: gen.Emit(op, s); break;
                    case MemberReference m:
                        switch (Imported.TryGetValue(m, out var imported) ? imported : module.ResolveMember(m.MetadataToken.ToInt32()))
                        {
                            case MethodInfo mi: gen.Emit(op, mi); break;
                            case ConstructorInfo ci: gen.Emit(op, ci); break;
                            case FieldInfo fi: gen.Emit(op, fi); break;
                            case Type t: gen.Emit(op, t); break;
                        }
                        break;
                    default: throw new NotSupportedException($"IL operand {ins.Operand.GetType().Name} in {ins}");
                }
            }
            return dm;
        }
    }

    public class ILCursor
    {
        static readonly List<Delegate> delegates = new();
        readonly ILContext context;
        public int Index;
        public ILCursor(ILContext context) => this.context = context;

        /// <summary>Finds the next run of instructions that the predicates match and leaves the cursor right after it.</summary>
        public bool TryGotoNext(params Func<Instruction, bool>[] predicates)
        {
            var instrs = context.Instrs;
            for (int i = Index; i + predicates.Length <= instrs.Count; i++)
            {
                if (predicates.Select((match, k) => match(instrs[i + k])).All(matched => matched))
                {
                    // Unlike MonoMod, whose TryGotoNext by default leaves the cursor before the
                    // first matched instruction, this stub leaves it after the last one.
                    Index = i + predicates.Length;
                    return true;
                }
            }
            return false;
        }

        public ILCursor Emit(CecilOpCode op) => Insert(Instruction.Create(op));
        public ILCursor Emit(CecilOpCode op, ILLabel label) => Insert(Instruction.Create(op, label.Target));
        ILCursor Insert(Instruction ins)
        {
            context.Instrs.Insert(Index++, ins);
            return this;
        }

        /// <summary>Keeps the delegate and emits a call that invokes it on the value on the stack.</summary>
        public ILCursor EmitDelegate<T>(T del) where T : Delegate
        {
            // Only a one-argument Func fits this stub, since InvokeKept takes exactly one argument
            // and one result, while MonoMod's EmitDelegate accepts delegates of any signature.
            var invoke = typeof(ILCursor).GetMethod(nameof(InvokeKept)).MakeGenericMethod(typeof(T).GetGenericArguments());
            var reference = context.Method.Module.ImportReference(invoke);
            context.Imported[reference] = invoke;
            delegates.Add(del);
            Insert(Instruction.Create(CecilOpCodes.Ldc_I4, delegates.Count - 1));
            return Insert(Instruction.Create(CecilOpCodes.Call, reference));
        }
        public static TResult InvokeKept<TArg, TResult>(TArg arg, int index) => ((Func<TArg, TResult>)delegates[index])(arg);
    }

    /// <summary>Instruction matchers: short and long forms alike, declaring types compared by name.</summary>
    public static class ILPatternMatchingExt
    {
        static bool Is<T>(TypeReference type) => type.FullName.Replace('/', '+') == typeof(T).FullName;
        public static bool MatchLdarg(this Instruction i, int index) => i.OpCode.Code switch
        {
            Code.Ldarg_0 => index == 0,
            Code.Ldarg_1 => index == 1,
            Code.Ldarg_2 => index == 2,
            Code.Ldarg_3 => index == 3,
            Code.Ldarg or Code.Ldarg_S => i.Operand is ParameterDefinition p && p.Sequence == index,
            _ => false,
        };
        public static bool MatchLdfld<T>(this Instruction i, string name) => i.OpCode.Code == Code.Ldfld && i.Operand is FieldReference f && f.Name == name && Is<T>(f.DeclaringType);
        public static bool MatchLdsfld<T>(this Instruction i, string name) => i.OpCode.Code == Code.Ldsfld && i.Operand is FieldReference f && f.Name == name && Is<T>(f.DeclaringType);
        public static bool MatchCallOrCallvirt<T>(this Instruction i, string name) => i.OpCode.Code is Code.Call or Code.Callvirt && i.Operand is MethodReference m && m.Name == name && Is<T>(m.DeclaringType);
        public static bool MatchCall(this Instruction i, out MethodReference method)
        {
            method = i.OpCode.Code == Code.Call ? i.Operand as MethodReference : null;
            return method != null;
        }
        public static bool MatchBrtrue(this Instruction i, out ILLabel label)
        {
            label = i.OpCode.Code is Code.Brtrue or Code.Brtrue_S ? new ILLabel((Instruction)i.Operand) : null;
            return label != null;
        }
    }
}
