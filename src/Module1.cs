internal unsafe partial class Module1
{
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IteratorEquals(std.lj.const_iterator* c, std.lj.const_iterator* _Right)
    {
        bool returnValue;
        // Both checks must succeed before the comparison: jlm on the left iterator and jqm on the
        // pair. If either fails, _invalid_parameter_noinfo is called before the node pointers are
        // compared.
        if (!jlm((std._Iterator_base_aux*)c) || !jqm((std._Iterator_base_aux*)c, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        // Equality is decided only by the node pointer stored at offset 4 of each iterator; any
        // other iterator state is ignored once the checks above pass.
        returnValue = *(std.lt._Node**)((byte*)c + 4) == *(std.lt._Node**)((byte*)_Right + 4);
        return returnValue;
    }

    internal static std.lt._Node* IteratorNode(std.lj.const_iterator* c)
    {
        std.lt._Node* returnValue;
        // Reads the same offset-4 node slot that IteratorEquals, Increment and Decrement use, with
        // no validity check.
        returnValue = *(std.lt._Node**)((byte*)c + 4);
        return returnValue;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool SentryOk(std.cl.sentry* c)
    {
        bool returnValue;
        // The byte at offset 4 of the sentry is read as its success flag; any nonzero value counts
        // as true.
        returnValue = *((byte*)c + 4) != 0;
        return returnValue;
    }

    /// <summary>
    /// Lays out the iterator as a failure flag in byte 0, cleared here, and the buffer pointer at
    /// offset 4. OutputBufferIteratorFailed later reads the same byte 0.
    /// </summary>
    internal static std.ee* ConstructOutputBufferIterator(std.ee* c, std.cn* _Sb)
    {
        *(sbyte*)c = 0;
        *(std.cn**)((byte*)c + 4) = _Sb;
        return c;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool OutputBufferIteratorFailed(std.ee* c)
    {
        bool returnValue;
        returnValue = *(byte*)c != 0;
        return returnValue;
    }

    internal static std.mi* IteratorValue(std.lj.iterator* c)
    {
        std.mi* returnValue;
        // The iterator's storage is reinterpreted as a const_iterator so jse can produce the
        // element pointer; the result is cast back to a mutable element pointer.
        returnValue = (std.mi*)jse((std.lj.const_iterator*)c);
        return returnValue;
    }

    /// <summary>
    /// Node layout as used throughout: left link at 0, parent at 4, right link at 8, value from 12,
    /// colour byte at 44 and nil marker byte at 45. The head node and leaf sentinels are recognised
    /// only by a nonzero nil byte.
    /// </summary>
    internal static sbyte* NodeIsNil(std.lt._Node* _Pnode)
    {
        sbyte* returnValue;
        returnValue = (sbyte*)((byte*)_Pnode + 45);
        return returnValue;
    }

    internal static std.lt._Node** NodeLeft(std.lt._Node* _Pnode)
    {
        std.lt._Node** returnValue;
        returnValue = (std.lt._Node**)_Pnode;
        return returnValue;
    }

    internal static std.lt._Node** NodeParent(std.lt._Node* _Pnode)
    {
        std.lt._Node** returnValue;
        returnValue = (std.lt._Node**)((byte*)_Pnode + 4);
        return returnValue;
    }

    internal static std.lt._Node** NodeRight(std.lt._Node* _Pnode)
    {
        std.lt._Node** returnValue;
        returnValue = (std.lt._Node**)((byte*)_Pnode + 8);
        return returnValue;
    }

    internal static std.mi* NodeValue(std.lt._Node* _Pnode)
    {
        std.mi* returnValue;
        returnValue = (std.mi*)((byte*)_Pnode + 12);
        return returnValue;
    }

    internal static std.lj.iterator* Begin(std.lj* c, std.lj.iterator* e)
    {
        std.lj.iterator* returnValue;
        // The node comes from the slot jry returns, which InitializeTree points at the head. While
        // the tree is empty, the first position therefore equals the end position.
        ConstructIterator(e, *jry(c), c);
        returnValue = e;
        return returnValue;
    }

    internal static uint Size(std.lj* c)
    {
        uint returnValue;
        // The element count is kept as a signed int at offset 28 and reinterpreted as unsigned
        // here. InitializeTree zeroes it.
        returnValue = (uint)(*(int*)((byte*)c + 28));
        return returnValue;
    }

    internal static void InitializeTree(std.lj* c)
    {
        // The head node lives at offset 24 and is marked nil. The three slots reached through jsa,
        // jry and jrz all start out pointing back at it, so an empty tree has no non-nil node
        // anywhere. This must run before any lookup, iteration or rotation, because they all stop
        // on the nil marker.
        std.lt._Node** head = (std.lt._Node**)((byte*)c + 24);
        *head = jtr(c);
        *NodeIsNil(*head) = 1;
        *jsa(c) = *head;
        *jry(c) = *head;
        *jrz(c) = *head;
        *(int*)((byte*)c + 28) = 0;
    }

    internal static std.lt._Node* LowerBoundNode(std.lj* c, std.ca* _Keyval)
    {
        std.lt._Node* returnValue;
        // The walk starts at the root slot, the same slot RotateLeft and RotateRight rewrite. The
        // head is the default answer, so when every key is less than _Keyval the result is the end
        // position.
        std.lt._Node* _Trynode = *jsa(c);
        std.lt._Node* _Wherenode = *(std.lt._Node**)((byte*)c + 24);
        while (*NodeIsNil(_Trynode) == 0)
        {
            // When the node's key compares less than _Keyval, the answer lies to the right.
            // Otherwise the node is a candidate and the search goes left for a smaller one.
            // Example with keys 10, 20, 30 and key 15: 20 becomes the candidate, its left child 10
            // is less so the walk moves right to a nil, and 20 is returned.
            if (jsd((std.ll*)((byte*)c + 8), jrs(_Trynode), _Keyval))
            {
                _Trynode = *NodeRight(_Trynode);
            }
            else
            {
                _Wherenode = _Trynode;
                _Trynode = *NodeLeft(_Trynode);
            }
        }

        returnValue = _Wherenode;
        return returnValue;
    }

    internal static std.ca* KeyOfValue(std.mi* _Val)
    {
        std.ca* returnValue;
        // The key occupies the start of the stored value, so the value pointer is reused as the
        // key pointer without any offset.
        returnValue = (std.ca*)_Val;
        return returnValue;
    }

    internal static void DeallocateNode(std.me* c, std.lt._Node* _Ptr, uint __unnamed001)
    {
        // Frees only the node's memory; the value inside must already have been torn down through
        // DestroyNode. The count argument is ignored.
        delete(_Ptr);
    }

    internal static void DestroyNode(std.me* c, std.lt._Node* _Ptr)
    {
        // Runs the value's teardown without freeing the node, so DeallocateNode must follow to
        // release the memory.
        DestructNode(_Ptr);
    }

    internal static void DestroyNodePointer(std.mf* c, std.lt._Node** _Ptr)
    {
        DestructNodePointer(_Ptr);
    }

    internal static std.lj.const_iterator* PreDecrement(std.lj.const_iterator* c)
    {
        std.lj.const_iterator* returnValue;
        // Moves in place and returns the same iterator, so the caller sees the new position
        // through the returned pointer.
        Decrement(c);
        returnValue = c;
        return returnValue;
    }

    internal static void Increment(std.lj.const_iterator* c)
    {
        std.lt._Node** ptr = (std.lt._Node**)((byte*)c + 4);
        // The iterator must pass jlm before moving; a failing check calls
        // _invalid_parameter_noinfo.
        if (!jlm((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }

        // Advancing from the head (the end position) is rejected. A node with a right subtree
        // moves to that subtree's leftmost node.
        if (*NodeIsNil(*ptr) != 0)
        {
            _invalid_parameter_noinfo();
        }
        else if (*NodeIsNil(*NodeRight(*ptr)) == 0)
        {
            *ptr = MinNode(*NodeRight(*ptr));
        }
        else
        {
            std.lt._Node* _Pnode;
            // Without a right subtree, the walk climbs while the current node is its parent's
            // right child. The first parent reached from a left child is the successor. From the
            // last element the climb ends at the head, so the iterator becomes the end position.
            while (true)
            {
                _Pnode = *NodeParent(*ptr);
                if (*NodeIsNil(_Pnode) != 0 || *ptr != *NodeRight(_Pnode))
                {
                    break;
                }

                *ptr = _Pnode;
            }

            *ptr = _Pnode;
        }
    }

    internal static std.lj.iterator* ConstructIterator(std.lj.iterator* c, std.lt._Node* _Pnode, std.lj* _Plist)
    {
        std.lj.iterator* returnValue;
        // jrg fills in the node and the owning tree through the const_iterator layout, which the
        // mutable iterator shares.
        jrg((std.lj.const_iterator*)c, _Pnode, _Plist);
        returnValue = c;
        return returnValue;
    }

    internal static sbyte* NodeColor(std.lt._Node* _Pnode)
    {
        sbyte* returnValue;
        // The colour is a single byte at offset 44, directly before the nil marker at 45.
        returnValue = (sbyte*)((byte*)_Pnode + 44);
        return returnValue;
    }

    internal static uint MaxSize(std.lj* c)
    {
        uint returnValue;
        // The limit is taken from the allocator object at offset 20 of the tree, so it is always
        // the fixed value from NodeAllocatorMaxSize.
        returnValue = NodeAllocatorMaxSize((std.lv*)((byte*)c + 20));
        return returnValue;
    }

    internal static void RotateLeft(std.lj* c, std.lt._Node* _Wherenode)
    {
        // Pivots _Wherenode (W) down to the left under its right child P. P's left subtree becomes
        // W's right subtree, and its parent link is redirected only when that child is not nil, so
        // sentinel nodes are never rewritten. P then takes W's place: in the root slot if W was
        // the root, otherwise in whichever child link of W's parent held W. Finally W becomes P's
        // left child. In-order order is preserved, so only the tree's shape changes.
        std.lt._Node* _Pnode = *NodeRight(_Wherenode);
        *NodeRight(_Wherenode) = *NodeLeft(_Pnode);
        if (*NodeIsNil(*NodeLeft(_Pnode)) == 0)
        {
            *NodeParent(*NodeLeft(_Pnode)) = _Wherenode;
        }

        *NodeParent(_Pnode) = *NodeParent(_Wherenode);
        if (_Wherenode == *jsa(c))
        {
            *jsa(c) = _Pnode;
        }
        else if (_Wherenode == *NodeLeft(*NodeParent(_Wherenode)))
        {
            *NodeLeft(*NodeParent(_Wherenode)) = _Pnode;
        }
        else
        {
            *NodeRight(*NodeParent(_Wherenode)) = _Pnode;
        }

        *NodeLeft(_Pnode) = _Wherenode;
        *NodeParent(_Wherenode) = _Pnode;
    }

    internal static std.lt._Node* MinNode(std.lt._Node* _Pnode)
    {
        std.lt._Node* returnValue;
        // Follows left links until the next one is nil; _Pnode must itself be a real node, since
        // the head's left link is not checked here.
        while (*NodeIsNil(*NodeLeft(_Pnode)) == 0)
        {
            _Pnode = *NodeLeft(_Pnode);
        }

        returnValue = _Pnode;
        return returnValue;
    }

    internal static void RotateRight(std.lj* c, std.lt._Node* _Wherenode)
    {
        // Mirror of RotateLeft. The left child P rises into W's place, P's right subtree becomes
        // W's left subtree, and W becomes P's right child. The root slot is updated when W was the
        // root.
        std.lt._Node* _Pnode = *NodeLeft(_Wherenode);
        *NodeLeft(_Wherenode) = *NodeRight(_Pnode);
        if (*NodeIsNil(*NodeRight(_Pnode)) == 0)
        {
            *NodeParent(*NodeRight(_Pnode)) = _Wherenode;
        }

        *NodeParent(_Pnode) = *NodeParent(_Wherenode);
        if (_Wherenode == *jsa(c))
        {
            *jsa(c) = _Pnode;
        }
        else if (_Wherenode == *NodeRight(*NodeParent(_Wherenode)))
        {
            *NodeRight(*NodeParent(_Wherenode)) = _Pnode;
        }
        else
        {
            *NodeLeft(*NodeParent(_Wherenode)) = _Pnode;
        }

        *NodeRight(_Pnode) = _Wherenode;
        *NodeParent(_Wherenode) = _Pnode;
    }

    internal static void Decrement(std.lj.const_iterator* c)
    {
        std.lt._Node** ptr = (std.lt._Node**)((byte*)c + 4);
        // Same validity gate as Increment: an iterator failing jlm triggers
        // _invalid_parameter_noinfo.
        if (!jlm((std._Iterator_base_aux*)c))
        {
            _invalid_parameter_noinfo();
        }

        // Stepping back from the head (end) takes the head's right link as the last element. If
        // that link is nil too, there is nothing before end and the call is rejected.
        if (*NodeIsNil(*ptr) != 0)
        {
            *ptr = *NodeRight(*ptr);
            if (*NodeIsNil(*ptr) != 0)
            {
                _invalid_parameter_noinfo();
            }
        }
        else if (*NodeIsNil(*NodeLeft(*ptr)) == 0)
        {
            *ptr = MaxNode(*NodeLeft(*ptr));
        }
        else
        {
            std.lt._Node* _Pnode;
            // Without a left subtree, the walk climbs while the node is its parent's left child.
            // The first parent reached from a right child is the predecessor.
            while (true)
            {
                _Pnode = *NodeParent(*ptr);
                if (*NodeIsNil(_Pnode) != 0 || *ptr != *NodeLeft(_Pnode))
                {
                    break;
                }

                *ptr = _Pnode;
            }

            if (*NodeIsNil(*ptr) != 0)
            {
                _invalid_parameter_noinfo();
            }
            else
            {
                *ptr = _Pnode;
            }
        }
    }

    internal static std.lj.iterator* IteratorPreDecrement(std.lj.iterator* c)
    {
        std.lj.iterator* returnValue;
        // Reuses the const_iterator decrement on the shared layout and returns the same pointer.
        PreDecrement((std.lj.const_iterator*)c);
        returnValue = c;
        return returnValue;
    }

    internal static std.lt._Node* MaxNode(std.lt._Node* _Pnode)
    {
        std.lt._Node* returnValue;
        // Follows right links until the next one is nil, giving the largest key in the subtree.
        // Decrement uses it on a left subtree.
        while (*NodeIsNil(*NodeRight(_Pnode)) == 0)
        {
            _Pnode = *NodeRight(_Pnode);
        }

        returnValue = _Pnode;
        return returnValue;
    }

    internal static uint NodeAllocatorMaxSize(std.lv* c)
    {
        uint returnValue;
        // The count is a fixed constant. The conditional only falls back to 1 if that constant
        // were zero, so 134217727 is always returned.
        uint _Count = 134217727u;
        returnValue = 0u < _Count ? _Count : 1u;
        return returnValue;
    }

    internal static std.lt._Node* AllocateNode(std.me* c, uint _Count)
    {
        std.lt._Node* returnValue;
        // Memory for _Count nodes is requested from juo with a null hint; nothing is constructed
        // in it.
        returnValue = juo(_Count, null);
        return returnValue;
    }

    internal static void ConstructNodePointer(std.mf* c, std.lt._Node** _Ptr, std.lt._Node** _Val)
    {
        PlaceNodePointer(_Ptr, _Val);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool KeyLess(std.ca* _Left, std.ca* _Right)
    {
        bool returnValue;
        // jmo's three-way result is reduced to a strict less-than: only a negative value means
        // _Left orders before _Right.
        returnValue = jmo(_Left, _Right) < 0;
        return returnValue;
    }

    internal static void DestructNode(std.lt._Node* _Ptr)
    {
        // Passes 0 as the flag, so DisposeNode runs the destructor but does not free the node.
        // Freeing is left to DeallocateNode.
        DisposeNode(_Ptr, 0u);
    }

    internal static void DestructNodePointer(std.lt._Node** _Ptr)
    {
    }

    internal static void SwapChars(sbyte* _Left, sbyte* _Right)
    {
        // Swapping a character with itself is skipped, so passing the same pointer twice is a
        // no-op.
        if (_Left != _Right)
        {
            sbyte _Tmp = *_Left;
            *_Left = *_Right;
            *_Right = _Tmp;
        }
    }

    internal static std.mf* CopyNodePointerAllocator(std.mf* c, std.lv* e)
    {
        // The allocator carries no state, so copying from another allocator only returns the
        // target unchanged.
        return c;
    }

    internal static std.me* CopyNodeAllocator(std.me* c, std.lv* e)
    {
        return c;
    }

    internal static void PlaceNodePointer(std.lt._Node** _Ptr, std.lt._Node** _Val)
    {
        // Placement new of a 4-byte slot at _Ptr. The pointer value is copied in only when
        // placement returns a non-null address.
        std.lt._Node** place = (std.lt._Node**)@new(4u, (void*)_Ptr);
        if (place != null)
        {
            *place = *_Val;
        }
    }

    internal static std.md* CopyValueAllocator(std.md* c, std.lv* e)
    {
        return c;
    }

    internal static void* DisposeNode(std.lt._Node* c, uint e)
    {
        void* returnValue;
        NodeDestructor(c);
        // Bit 0 of e decides whether the memory is freed after the value is destroyed. Either way
        // the original pointer is returned.
        if ((e & 1u) != 0u)
        {
            delete(c);
        }

        returnValue = (void*)c;
        return returnValue;
    }

    internal static void NodeDestructor(std.lt._Node* c)
    {
        // Only the value part, starting at offset 12, is torn down; the link, colour and nil
        // fields need no cleanup.
        jrk((std.mi*)((byte*)c + 12));
    }

    internal static void ResetCachedFacet1()
    {
        // Clears the static pointer ava, so whatever was cached there is no longer referenced.
        ava = null;
    }

    internal static std.bidirectional_iterator_tag* BidirectionalCategory(std.bidirectional_iterator_tag* c, std.lj.const_iterator* e)
    {
        std.bidirectional_iterator_tag* returnValue;
        // The tag argument is returned unchanged, and the iterator argument is not read.
        returnValue = c;
        return returnValue;
    }

    internal static void ResetCachedFacet2()
    {
        aun = null;
    }

    internal static void InitYes1()
    {
        // Each of these functions stores one fixed enum constant into its own static field and
        // does nothing else.
        dfi = vc_attributes.YesNoMaybe.Yes;
    }

    internal static void InitNo1()
    {
        dfp = vc_attributes.YesNoMaybe.No;
    }

    internal static void InitMaybe1()
    {
        dfn = vc_attributes.YesNoMaybe.Maybe;
    }

    internal static void InitNoAccess1()
    {
        dfe = vc_attributes.AccessType.NoAccess;
    }

    internal static void InitRead1()
    {
        dfo = vc_attributes.AccessType.Read;
    }

    internal static void InitWrite1()
    {
        dfd = vc_attributes.AccessType.Write;
    }

    internal static void InitReadWrite1()
    {
        dfg = vc_attributes.AccessType.ReadWrite;
    }

    internal static int SetFormatFlags(std.ios_base* c, int _Newfmtflags, int _Mask)
    {
        int returnValue;
        // The flags word is at offset 16. Bits in _Mask are cleared and then set from
        // _Newfmtflags, limited to the mask and to the low 16 bits. The previous flags are
        // returned so the caller can restore them.
        int* flags = (int*)((byte*)c + 16);
        int _Oldfmtflags = *flags;
        *flags = *flags & ~_Mask | _Newfmtflags & _Mask & 65535;
        returnValue = _Oldfmtflags;
        return returnValue;
    }

    internal static std.ios_base* Decimal(std.ios_base* _Iosbase)
    {
        std.ios_base* returnValue;
        // 512 is written inside mask 3584, so any other bit of that mask already set is cleared at
        // the same time.
        SetFormatFlags(_Iosbase, 512, 3584);
        returnValue = _Iosbase;
        return returnValue;
    }

    internal static std.ios_base* Hexadecimal(std.ios_base* _Iosbase)
    {
        std.ios_base* returnValue;
        // Same mask as Decimal, so switching to 2048 also clears 512. The two states never coexist
        // in the flags word.
        SetFormatFlags(_Iosbase, 2048, 3584);
        returnValue = _Iosbase;
        return returnValue;
    }

    /// <SUMMARY>
    /// Function to change opcode field on MachineInstruccion and to pick the class that will generate the instruccions
    /// </SUMMARY>
    internal static void SetOpcode(MachineInstruction* c, short opcode)
    {
        *(short*)c = (short)(*(ushort*)c & 4095 | opcode << 12);
    }

    /// <summary>
    /// The register number goes into bits 9 to 11; 61951 clears exactly those bits. regNum is not
    /// masked, so only values 0 to 7 stay inside the field. Example: regNum 5 on word 0x0000 gives
    /// 0x0A00.
    /// </summary>
    internal static void SetFirstRegister(MachineInstruction* c, short regNum)
    {
        *(short*)c = (short)(*(ushort*)c & 61951 | regNum << 9);
    }

    /// <summary>
    /// Bits 6 to 8 hold this register; 65087 clears them. Example: regNum 3 gives 0x00C0 with all
    /// other bits kept.
    /// </summary>
    internal static void SetSecondRegister(MachineInstruction* c, short regNum)
    {
        *(short*)c = (short)(*(ushort*)c & 65087 | regNum << 6);
    }

    /// <summary>
    /// Bits 3 to 5 hold this register; 65479 clears them. Example: regNum 7 gives 0x0038.
    /// </summary>
    internal static void SetThirdRegister(MachineInstruction* c, short regNum)
    {
        *(short*)c = (short)(*(ushort*)c & 65479 | regNum << 3);
    }

    internal static void SetImmediate6(MachineInstruction* c, short imm)
    {
        // The immediate is cut to its low 6 bits before insertion, so negative values keep their
        // two's-complement bits. Example: -1 becomes 63 and fills bits 0 to 5.
        imm = (short)(imm & 63);
        *(short*)c = (short)(*(ushort*)c & 65472 | imm);
    }

    internal static void SetImmediate8(MachineInstruction* c, short imm)
    {
        // The low 8 bits of imm replace the word's low byte, and the upper byte is kept. Example:
        // imm 0x1234 on 0xA000 gives 0xA034.
        imm = (short)(imm & 255);
        *(short*)c = (short)(*(ushort*)c & 65280 | imm);
    }

    internal static void SetImmediateHigh8(MachineInstruction* c, short imm)
    {
        // The high byte of imm is shifted down into the word's low byte, so an 8-bit low field can
        // carry the top half of a 16-bit value. Example: 0x1234 stores 0x12.
        imm = (short)(imm >> 8 & 255);
        *(short*)c = (short)(*(ushort*)c & 65280 | imm);
    }

    internal static void SetWord(MachineInstruction* c, short fill)
    {
        // The mask does not change a 16-bit value; the whole word is overwritten, including the
        // opcode and register fields.
        fill = (short)(fill & 65535);
        *(ushort*)c = (ushort)fill;
    }

    internal static void WriteInstruction(MachineInstruction* c, std.lp* ofs)
    {
        // The stream is switched to hexadecimal, then the 16-bit word is written as an unsigned
        // value and followed by jqn.
        jqx(jqx(jqx((std.cl*)ofs, (delegate*<std.ios_base*, std.ios_base*>)&Hexadecimal), *(ushort*)c), (delegate*<std.cl*, std.cl*>)&jqn);
        // The stream goes back to decimal so later writes to it are not left in hexadecimal.
        jqx((std.cl*)ofs, (delegate*<std.ios_base*, std.ios_base*>)&Decimal);
    }

    internal static void InitYes2()
    {
        // Second group of constant initialisers; each assigns one enum value to one static field.
        dhl = vc_attributes.YesNoMaybe.Yes;
    }

    internal static void InitNo2()
    {
        dhs = vc_attributes.YesNoMaybe.No;
    }

    internal static void InitMaybe2()
    {
        dhq = vc_attributes.YesNoMaybe.Maybe;
    }

    internal static void InitNoAccess2()
    {
        dhh = vc_attributes.AccessType.NoAccess;
    }

    internal static void InitRead2()
    {
        dhr = vc_attributes.AccessType.Read;
    }

    internal static void InitWrite2()
    {
        dhg = vc_attributes.AccessType.Write;
    }

    internal static void InitReadWrite2()
    {
        dhj = vc_attributes.AccessType.ReadWrite;
    }

    [System.STAThread]
    internal static int main(string[] args)
    {
        // Windows Forms needs the single-threaded apartment set by STAThread. Visual styles and
        // text rendering must be configured before the first form is created.
        int returnValue = 0;
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        //Runs the application
        System.Windows.Forms.Application.Run(new assembler.AssemblerForm());
        // The exit code is 0 no matter how the form closes.
        returnValue = 0;
        return returnValue;
    }

    internal static void InitYes3()
    {
        // Third group of constant initialisers, with the same pattern as the earlier two.
        dlh = vc_attributes.YesNoMaybe.Yes;
    }

    internal static void InitNo3()
    {
        dlz = vc_attributes.YesNoMaybe.No;
    }

    internal static void InitMaybe3()
    {
        dls = vc_attributes.YesNoMaybe.Maybe;
    }

    internal static void InitNoAccess3()
    {
        dld = vc_attributes.AccessType.NoAccess;
    }

    internal static void InitRead3()
    {
        dlx = vc_attributes.AccessType.Read;
    }

    internal static void InitWrite3()
    {
        dkl = vc_attributes.AccessType.Write;
    }

    internal static void InitReadWrite3()
    {
        dlf = vc_attributes.AccessType.ReadWrite;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool CharEquals(sbyte* _Left, sbyte* _Right)
    {
        bool returnValue;
        // Compares the two characters as signed bytes.
        returnValue = *_Left == *_Right;
        return returnValue;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool StreamFails(std.ios_base* c)
    {
        bool returnValue;
        // The result comes directly from jfv on the stream base.
        returnValue = jfv(c);
        return returnValue;
    }

    internal static void DestroyStringStream1(std.nr* c)
    {
        // The embedded object at offset 84 is torn down with jyt first, then dxb runs on that same
        // address viewed as a cm. The order must be kept.
        jyt((std.nr*)((byte*)c + 84));
        dxb((std.cm*)((byte*)c + 84));
    }

    internal static void DestroyStringStream2(std.ns* c)
    {
        // Same two-step teardown as DestroyStringStream1, with the embedded object at offset 80.
        jzd((std.ns*)((byte*)c + 80));
        dxb((std.cm*)((byte*)c + 80));
    }

    internal static void DestroyStringStream3(std.nt* c)
    {
        // Same teardown again, with the embedded object at offset 76.
        jzg((std.nt*)((byte*)c + 76));
        dxb((std.cm*)((byte*)c + 76));
    }

    internal static int Underflow(std.nv* c)
    {
        int returnValue;
        std.cn* buffer = (std.cn*)c;
        // Offset 60 holds the highest position ever written, and offset 64 holds the state bits
        // that InitBuffer sets up.
        sbyte** seekHigh = (sbyte**)((byte*)c + 60);
        int* state = (int*)((byte*)c + 64);
        // With no read position, or with read access disabled by state bit 4, dqq's value is
        // returned as the failure result. A position below jhx's end returns the character at dzx
        // through dqo.
        if (dzx(buffer) == null)
        {
            returnValue = dqq();
        }
        else if (dzx(buffer) < jhx(buffer))
        {
            returnValue = dqo(dzx(buffer));
        }
        else if ((*state & 4) != 0 || dzy(buffer) == null || dzy(buffer) <= dzx(buffer) && *seekHigh <= dzx(buffer))
        {
            returnValue = dqq();
        }
        else
        {
            // Writes may have gone past the recorded high mark, so it is raised to dzy first. The
            // readable range is then rebuilt from the base to that mark, which makes freshly
            // written characters readable.
            if (*seekHigh < dzy(buffer))
            {
                *seekHigh = dzy(buffer);
            }

            jhy(buffer, jhw(buffer), dzx(buffer), *seekHigh);
            returnValue = dqo(dzx(buffer));
        }

        return returnValue;
    }

    internal static std.cu* SeekOffset(std.nv* c, std.cu* e, int _Off, int _Way, int _Which)
    {
        std.cu* returnValue;
        std.cn* buffer = (std.cn*)c;
        sbyte** seekHigh = (sbyte**)((byte*)c + 60);
        // The high mark is brought up to the write position first, so seeking from the end counts
        // characters written since the last update.
        if (dzy(buffer) != null && *seekHigh < dzy(buffer))
        {
            *seekHigh = dzy(buffer);
        }

        if ((_Which & 1) != 0 && dzx(buffer) != null)
        {
            // _Way 2 measures from the high mark, 1 from the current position, and 0 from the
            // base. Any other way gives the failure value *zg. Example: base at B, mark at B+10,
            // _Way 2, _Off -3 gives 7, which lies within 0..10.
            if (_Way == 2)
            {
                _Off = (int)(_Off + (*seekHigh - jhw(buffer)));
            }
            else if (_Way == 1 && (_Which & 2) == 0)
            {
                _Off = (int)(_Off + (dzx(buffer) - jhw(buffer)));
            }
            else if (_Way != 0)
            {
                _Off = *zg;
            }

            if (0 <= _Off && _Off <= *seekHigh - jhw(buffer))
            {
                // The read position is moved by the difference between the target and its current
                // offset. When writing is also requested, the write position is rebuilt to match.
                dzz(buffer, (int)(jhw(buffer) - dzx(buffer) + _Off));
                if ((_Which & 2) != 0 && dzy(buffer) != null)
                {
                    jit(buffer, jzo(buffer), dzx(buffer), jhz(buffer));
                }
            }
            else
            {
                _Off = *zg;
            }
        }
        else if ((_Which & 2) != 0 && dzy(buffer) != null)
        {
            if (_Way == 2)
            {
                _Off = (int)(_Off + (*seekHigh - jhw(buffer)));
            }
            else if (_Way == 1)
            {
                _Off = (int)(_Off + (dzy(buffer) - jhw(buffer)));
            }
            else if (_Way != 0)
            {
                _Off = *zg;
            }

            if (0 <= _Off && _Off <= *seekHigh - jhw(buffer))
            {
                eac(buffer, (int)(jhw(buffer) - dzy(buffer) + _Off));
            }
            else
            {
                _Off = *zg;
            }
        }
        else
        {
            _Off = *zg;
        }

        // The resulting offset, or *zg on any failure, is stored into e, and e is returned.
        eas(e, _Off);
        returnValue = e;
        return returnValue;
    }

    internal static void SetString(std.ns* c, std.ca* _Newstr)
    {
        // The buffer is embedded at offset 8 of the stream, and the whole replacement happens
        // there.
        ReplaceBuffer((std.nv*)((byte*)c + 8), _Newstr);
    }

    internal static void DestroyStringStream4(std.nu* c)
    {
        jyu((std.nu*)((byte*)c + 12));
        dxb((std.cm*)((byte*)c + 12));
    }

    internal static void ReplaceBuffer(std.nv* c, std.ca* _Newstr)
    {
        // The old storage is released first. The state at offset 64 is read afterwards, so the
        // ownership bit that Tidy clears is not carried over to the new buffer.
        Tidy(c);
        InitBuffer(c, dwy(_Newstr), dwz(_Newstr), *(int*)((byte*)c + 64));
    }

    internal static void Tidy(std.nv* c)
    {
        std.cn* buffer = (std.cn*)c;
        int* state = (int*)((byte*)c + 64);
        // State bit 1 marks storage allocated by InitBuffer. Only then is it freed, with a length
        // reaching to jhz when writing is active or to jhx otherwise. The length is computed
        // before the pointers are cleared below.
        if ((*state & 1) != 0)
        {
            sbyte* _Endptr;
            if (dzy(buffer) != null)
            {
                _Endptr = jhz(buffer);
            }
            else
            {
                _Endptr = jhx(buffer);
            }

            eaw((std.cv*)((byte*)c + 68), jhw(buffer), (uint)(int)(_Endptr - jhw(buffer)));
        }

        // Both areas and the high mark are cleared and the ownership bit removed, so a second Tidy
        // frees nothing.
        jhy(buffer, null, null, null);
        jit(buffer, null, null);
        *(sbyte**)((byte*)c + 60) = null;
        *state = *state & ~1;
    }

    internal static std.ca* AllocateStrings(std.mt* c, uint _Count)
    {
        std.ca* returnValue;
        // Storage for _Count strings is requested from kai with a null hint; nothing is
        // constructed in it.
        returnValue = kai(_Count, null);
        return returnValue;
    }

    internal static void ConstructString(std.mt* c, std.ca* _Ptr, std.ca* _Val)
    {
        // Builds a copy of _Val in place at _Ptr through kaj.
        kaj(_Ptr, _Val);
    }

    internal static std.et* ConstructInputBufferIterator(std.et* c, std.cn* _Sb)
    {
        *(std.cn**)c = _Sb;
        *(sbyte*)((byte*)c + 4) = (sbyte)(_Sb == null ? 1 : 0);
        return c;
    }

    internal static void InitBuffer(std.nv* c, sbyte* _Ptr, uint _Count, int _State)
    {
        std.cn* buffer = (std.cn*)c;
        sbyte** seekHigh = (sbyte**)((byte*)c + 60);
        int* state = (int*)((byte*)c + 64);
        *seekHigh = null;
        *state = _State;
        // No storage is allocated for an empty source or when state bits 2 and 4 are both set,
        // since then neither area would use it. In that case bit 1 stays clear.
        if (_Count != 0u && (*state & 6) != 6)
        {
            sbyte* _Newptr = eba((std.cv*)((byte*)c + 68), _Count);
            ebg(_Newptr, _Count, _Ptr, _Count);
            *seekHigh = _Newptr + _Count;
            // Bit 4 clear gives a readable area spanning the whole copy.
            if ((*state & 4) == 0)
            {
                jhy(buffer, _Newptr, _Newptr, _Newptr + _Count);
            }

            if ((*state & 2) == 0)
            {
                sbyte* _Nextp;
                // Bit 16 starts writing at the end of the copied text, which appends. Otherwise
                // writing starts at the beginning and overwrites.
                if ((*state & 16) != 0)
                {
                    _Nextp = _Newptr + _Count;
                }
                else
                {
                    _Nextp = _Newptr;
                }

                jit(buffer, _Newptr, _Nextp, _Newptr + _Count);
                // When no read area was set up, it is still given the new base with a null
                // position, so later seeks can measure from jhw.
                if (dzx(buffer) == null)
                {
                    jhy(buffer, _Newptr, null, _Newptr);
                }
            }

            *state = *state | 1;
        }
    }

    internal static int GetState(std.nv* c, int _Mode)
    {
        int returnValue;
        // Mode bits are turned into state bits: a missing 1 disables reading (4), a missing 2
        // disables writing (2), 8 passes through as 8, and 4 becomes 16. Example: mode 6 gives 4 |
        // 16 = 20.
        int _Ostate = 0;
        if ((_Mode & 1) == 0)
        {
            _Ostate = _Ostate | 4;
        }

        if ((_Mode & 2) == 0)
        {
            _Ostate = _Ostate | 2;
        }

        if ((_Mode & 8) != 0)
        {
            _Ostate = _Ostate | 8;
        }

        if ((_Mode & 4) != 0)
        {
            _Ostate = _Ostate | 16;
        }

        returnValue = _Ostate;
        return returnValue;
    }

    internal static uint MaxStringCount(std.ms* c)
    {
        uint returnValue;
        // The limit comes from the string allocator at offset 12, which always reports a fixed
        // count.
        returnValue = StringAllocatorMaxSize((std.mt*)((byte*)c + 12));
        return returnValue;
    }

    internal static std.ca** AllocateStringPointers(std.nb* c, uint _Count)
    {
        std.ca** returnValue;
        returnValue = kak(_Count, null);
        return returnValue;
    }

    internal static uint StringAllocatorMaxSize(std.mt* c)
    {
        uint returnValue;
        // Fixed constant; the fallback to 1 would apply only if it were zero, so 153391689 is
        // always returned.
        uint _Count = 153391689u;
        returnValue = 0u < _Count ? _Count : 1u;
        return returnValue;
    }

    internal static void ResetCachedFacet3()
    {
        aue = null;
    }

    internal static std.ca** CheckedIteratorBase(std.ca*** _It)
    {
        std.ca** returnValue;
        std._Unchanged_checked_iterator_base_type_tag _Idl = default(std._Unchanged_checked_iterator_base_type_tag);
        // Forwards to the tagged overload, which returns the stored pointer itself.
        returnValue = CheckedIteratorBase(_It, _Idl);
        return returnValue;
    }

    internal static std._Scalar_ptr_iterator_tag PointerCategory(std.ca*** c, std.ca*** e)
    {
        std._Scalar_ptr_iterator_tag returnValue = default(std._Scalar_ptr_iterator_tag);
        return returnValue;
    }

    internal static std.ca** CopyPointers(std.ca** _First, std.ca** _Last, std.ca** _Dest, std.nb* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        std.ca** returnValue;
        // The element count is the byte distance divided by 4, since each pointer takes 4 bytes.
        // memmove_s allows the ranges to overlap. Example: 3 pointers move 12 bytes and return
        // _Dest + 3. An empty range copies nothing and returns _Dest.
        uint n0 = (uint)(((byte*)_Last - (byte*)_First) >> 2);
        std.ca** _Dfirst = (std.ca**)((byte*)_Dest + (int)(n0 * 4u));
        if (n0 > 0u)
        {
            memmove_s(_Dest, n0 * 4u, _First, n0 * 4u);
        }

        returnValue = _Dfirst;
        return returnValue;
    }

    internal static void FillPointers(std.ca** _First, uint _Count, std.ca** _Val, std.nb* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        // The fill is handed to kar, and the tag arguments are ignored.
        kar(_First, _Count, _Val);
    }

    internal static void DestroyPointerRange(std.ca** _First, std.ca** _Last, std.nb* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static std.ca** CheckedIteratorBase(std.ca*** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        std.ca** returnValue;
        // The stored pointer is returned unchanged.
        returnValue = *_It;
        return returnValue;
    }

    internal static std.random_access_iterator_tag* RandomAccessCategory(std.random_access_iterator_tag* c, std.ca*** e)
    {
        std.random_access_iterator_tag* returnValue;
        returnValue = c;
        return returnValue;
    }

    internal static void FillPointersUnchecked(std.ca** _First, uint _Count, std.ca** _Val, std._Range_checked_iterator_tag __unnamed003)
    {
        // The value is read again on every pass and stored _Count times; a count of zero writes
        // nothing.
        for (; 0u < _Count; --_Count, ++_First)
        {
            *_First = *_Val;
        }
    }
}
