/*
 * Drives coroutine-style members in ascending order, advancing each by one step per Update. Each
 * member has its own stack of enumerators: a yielded IEnumerator is pushed as a nested routine. A
 * finished member routine is replaced with a fresh one from its Update method, so members loop
 * indefinitely.
 */
using System.Collections;
using System.Collections.Generic;

namespace Pelnelin
{
    public class DalUpdateLoop
    {
        public interface IMember
        {
            IEnumerator Update(DalUpdateLoop loop);
        }

        //members
        int nMembers;
        List<IMember> members = new List<IMember>();
        List<Stack<IEnumerator>> memberStacks = new List<Stack<IEnumerator>>();
        List<int> orders = new List<int>();
        public float DeltaTime { get; private set; }

        /// <summary>
        /// Breaks only on a strictly greater order, so equal orders keep insertion order: orders
        /// [0, 0, 5] plus order 0 inserts at index 2.
        /// </summary>
        public void Add(IMember member, int order = 0)
        {
            int index = 0;
            for (index = 0; index < nMembers; index++)
            {
                if (order < orders[index])
                {
                    break;
                }
            }
            members.Insert(index, member);
            memberStacks.Insert(index, new Stack<IEnumerator>());
            orders.Insert(index, order);
            nMembers++;
        }

        public void Update(float deltaTime)
        {
            DeltaTime = deltaTime;
            for (int i = 0; i < nMembers; i++)
            {
                Stack<IEnumerator> memberStack = memberStacks[i];
                if (memberStack.Count == 0)
                {
                    memberStack.Push(members[i].Update(this));
                }
                if (memberStack.Peek().Current != null)
                {
                    memberStack.Push((IEnumerator)memberStack.Peek().Current);
                }
                // A finished top routine is popped and the one beneath is advanced in the same
                // call; an emptied stack restarts the member at once.
                if (!memberStack.Peek().MoveNext())
                {
                    memberStack.Pop();
                    if (memberStack.Count == 0)
                    {
                        memberStack.Push(members[i].Update(this));
                    }
                    if (!memberStack.Peek().MoveNext())
                    {
                        memberStack.Pop();
                    }
                }
            }
        }
        /// <summary>
        /// With time 0.5 and steps of 0.2 it yields at 0.5, 0.3 and 0.1 and ends on the fourth
        /// step, at -0.1; time 0 still yields once.
        /// </summary>
        public IEnumerator WaitForSeconds(float time)
        {
            float timer = time;
            while (timer >= 0f)
            {
                yield return null;
                timer -= DeltaTime;
            }
        }

        public string DebugOrder()
        {
            string ar = string.Empty;
            for (int i = 0; i < nMembers; i++)
            {
                ar += members[i] + "\n";
            }
            return ar;
        }
    }
}
