# Test data generator (not a real model): writes the tiny ONNX graphs the 009 tests load.
# Run with Debian's python3-onnx:  /usr/bin/python3 make_models.py  (in this folder).
# - silero_vad.onnx: the Silero VAD graph contract (input[1,576], state[2,1,128], sr[1] ->
#   output[1,1], stateN[2,1,128]); the probability is a sigmoid of the window's peak level.
# - nemotron/encoder.onnx, nemotron/decoder_joint.onnx: the streaming encoder and RNN-T
#   decoder-joint contracts with hidden size 2; the encoder gives the peak log-mel of each half
#   chunk, the joint emits token 0 on a loud frame, token 1 (".") on the first quiet frame after
#   it, and blank (2) otherwise. Caches and LSTM states pass through unchanged.
import os
import numpy as np
from onnx import TensorProto as T, helper as h, numpy_helper, save

def const(name, value, dtype=np.float32):
    return h.make_node("Constant", [], [name], value=numpy_helper.from_array(np.array(value, dtype=dtype), name))

def model(nodes, inputs, outputs, path):
    graph = h.make_graph(nodes, os.path.basename(path), inputs, outputs)
    m = h.make_model(graph, opset_imports=[h.make_opsetid("", 13)], producer_name="pelbenorai-tests")
    m.ir_version = 7
    save(m, path)

vi = h.make_tensor_value_info

model([
    h.make_node("Abs", ["input"], ["abs"]),
    h.make_node("ReduceMax", ["abs"], ["peak"], axes=[1], keepdims=1),
    const("level", 0.02), const("gain", 200.0),
    h.make_node("Sub", ["peak", "level"], ["d"]),
    h.make_node("Mul", ["d", "gain"], ["z"]),
    h.make_node("Sigmoid", ["z"], ["output"]),
    h.make_node("Identity", ["state"], ["stateN"]),
], [vi("input", T.FLOAT, [1, 576]), vi("state", T.FLOAT, [2, 1, 128]), vi("sr", T.INT64, [1])],
   [vi("output", T.FLOAT, [1, 1]), vi("stateN", T.FLOAT, [2, 1, 128])], "silero_vad.onnx")

os.makedirs("nemotron", exist_ok=True)
model([
    const("starts", [9], np.int64), const("ends", [25], np.int64), const("axis", [2], np.int64),
    h.make_node("Slice", ["processed_signal", "starts", "ends", "axis"], ["chunk"]),
    const("halves", [1, 128, 2, 8], np.int64),
    h.make_node("Reshape", ["chunk", "halves"], ["split"]),
    h.make_node("ReduceMax", ["split"], ["peak"], axes=[1, 3], keepdims=0),
    const("one", [[1.0, 1.0]]),
    h.make_node("Concat", ["peak", "one"], ["flat"], axis=0),
    const("shape", [1, 2, 2], np.int64),
    h.make_node("Reshape", ["flat", "shape"], ["encoded"]),
    const("encoded_len", [2], np.int64),
    h.make_node("Identity", ["cache_last_channel"], ["cache_last_channel_next"]),
    h.make_node("Identity", ["cache_last_time"], ["cache_last_time_next"]),
    h.make_node("Identity", ["cache_last_channel_len"], ["cache_last_channel_len_next"]),
], [vi("processed_signal", T.FLOAT, [1, 128, 25]), vi("processed_signal_length", T.INT64, [1]),
    vi("cache_last_channel", T.FLOAT, [1, 1, 1, 2]), vi("cache_last_time", T.FLOAT, [1, 1, 2, 1]),
    vi("cache_last_channel_len", T.INT64, [1]), vi("prompt_index", T.INT64, [1])],
   [vi("encoded", T.FLOAT, [1, 2, 2]), vi("encoded_len", T.INT64, [1]),
    vi("cache_last_channel_next", T.FLOAT, [1, 1, 1, 2]), vi("cache_last_time_next", T.FLOAT, [1, 1, 2, 1]),
    vi("cache_last_channel_len_next", T.INT64, [1])], "nemotron/encoder.onnx")

# l0 = x + 5 - 100 * (last == 0); l1 = -x - 10 - 100 * (last != 0); l2 = 0 (blank)
model([
    const("idx0", [0], np.int64),
    h.make_node("Flatten", ["encoder_outputs"], ["eflat"], axis=0),
    h.make_node("Gather", ["eflat", "idx0"], ["x"], axis=1),
    const("idx1shape", [1], np.int64),
    h.make_node("Reshape", ["x", "idx1shape"], ["xs"]),
    const("zero_i", [[0]], np.int32),
    h.make_node("Equal", ["targets", "zero_i"], ["is0b"]),
    h.make_node("Cast", ["is0b"], ["is0"], to=T.FLOAT),
    h.make_node("Reshape", ["is0", "idx1shape"], ["e"]),
    const("c5", [5.0]), const("c10", [10.0]), const("c100", [100.0]), const("c1", [1.0]), const("c0", [0.0]),
    h.make_node("Add", ["xs", "c5"], ["a0"]),
    h.make_node("Mul", ["e", "c100"], ["p0"]),
    h.make_node("Sub", ["a0", "p0"], ["l0"]),
    h.make_node("Neg", ["xs"], ["nx"]),
    h.make_node("Sub", ["nx", "c10"], ["a1"]),
    h.make_node("Sub", ["c1", "e"], ["ne"]),
    h.make_node("Mul", ["ne", "c100"], ["p1"]),
    h.make_node("Sub", ["a1", "p1"], ["l1"]),
    h.make_node("Concat", ["l0", "l1", "c0"], ["outputs"], axis=0),
    h.make_node("Identity", ["input_states_1"], ["output_states_1"]),
    h.make_node("Identity", ["input_states_2"], ["output_states_2"]),
], [vi("encoder_outputs", T.FLOAT, [1, 2, 1]), vi("targets", T.INT32, [1, 1]), vi("target_length", T.INT32, [1]),
    vi("input_states_1", T.FLOAT, [2, 1, 640]), vi("input_states_2", T.FLOAT, [2, 1, 640])],
   [vi("outputs", T.FLOAT, [3]), vi("output_states_1", T.FLOAT, [2, 1, 640]),
    vi("output_states_2", T.FLOAT, [2, 1, 640])], "nemotron/decoder_joint.onnx")
